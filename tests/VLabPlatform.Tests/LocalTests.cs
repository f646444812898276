/*
 * Tests the SDP101 core in Local mode, which reads unpacked packages from disk. LocalFolder writes
 * drug and resource packages under Resources/ElementResource beside the test binaries, a place
 * shared by every test and overwritten on each call. It writes the other kinds into a TestFolder.
 * Each package is a folder holding a Meta.json, whose ResourceType, as the assertions show,
 * decides the list that package appears in. The tests then list each kind, read drug and resource
 * details, and check the effect of the language setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VLabPlatform;
using Xunit;
using static VLabPlatform.Tests.TestFolder;

namespace VLabPlatform.Tests
{
    /// <summary>
    /// The SDP101 local core on unpacked package folders: equipments, components, configs and
    /// installations under ResourcePath, drugs and resources under the program's Resources folder.
    /// </summary>
    public class LocalTests
    {
        /// <summary>
        /// The JSON is joined by hand without escaping, so code and name must not contain a quote
        /// or a backslash, and extra must begin with a comma. For example, Meta("Holder", "支架",
        /// "COMPONENT") gives
        /// {"Code":"Holder","Name":"支架","LabObjName":"支架","Version":"1.0.0","ReleaseNumber":"1","ResourceType":"COMPONENT"}.
        /// </summary>
        private static string Meta(string code, string name, string type, string extra = "")
        {
            return "{\"Code\":\"" + code + "\",\"Name\":\"" + name + "\",\"LabObjName\":\"" + name + "\",\"Version\":\"1.0.0\",\"ReleaseNumber\":\"1\",\"ResourceType\":\"" + type + "\"" + extra + "}";
        }

        private static void WriteElement(string dir, string relativePath, string text)
        {
            // The path is under the program's base directory rather than the test folder, so these
            // files remain there after the test.
            string path = Path.Combine(AppContext.BaseDirectory, "Resources/ElementResource", dir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        private static TestFolder LocalFolder()
        {
            // The drug has both a Meta.json and a Data.json; the Data.json in the 2.1.0 format
            // supplies the DrugCfg that a test below reads.
            WriteElement("LabElementDrug", "LocalAcid_PC/Meta.json", Meta("LocalAcid", "盐酸", "DRUG", ",\"Tags\":[\"acid\"]"));
            WriteElement("LabElementDrug", "LocalAcid_PC/Data.json", "{\"ModelVersion\":\"2.1.0\",\"Code\":\"LocalAcid\",\"Name\":\"盐酸\",\"ShowFormula\":\"HCl\",\"SolidCode\":\"\",\"ContainerCode\":\"Bottle\",\"DrugAttribute\":{\"DrugAmount\":\"50\",\"UnitType\":\"1\"}}");
            WriteElement("LabElementPrefabs", "LocalFlame_PC/Meta.json", Meta("LocalFlame", "火焰", "RESOURCE", ",\"Type\":\"SPECIAL_EFFECTS\",\"Quality\":5"));
            WriteElement("LabElementPrefabs", "LocalTable_PC/Meta.json", Meta("LocalTable", "实验台", "RESOURCE", ",\"Type\":\"MODEL\",\"Quality\":5"));

            TestFolder folder = new TestFolder("http://127.0.0.1:1");
            folder.WriteFile("Beaker_PC/Meta.json", Meta("Beaker", "烧杯", "EQUIPMENT", ",\"Tags\":[\"glass\"]"));
            // Only Beaker has language files, one for zh_CN and one for en_US, which the language
            // tests rely on.
            folder.WriteFile("Beaker_PC/Language/zh_CN.json", "{\"ObjName\":\"烧杯\"}");
            folder.WriteFile("Beaker_PC/Language/en_US.json", "{\"ObjName\":\"Beaker\"}");
            folder.WriteFile("Burner_PC/Meta.json", Meta("Burner", "酒精灯", "EQUIPMENT", ",\"Tags\":[\"heating\"]"));
            folder.WriteFile("Holder_PC/Meta.json", Meta("Holder", "支架", "COMPONENT"));
            folder.WriteFile("Colors_PC/Meta.json", Meta("Colors", "颜色配置", "CHEMICAL_CONFIG"));
            folder.WriteFile("Distiller_PC/Meta.json", Meta("Distiller", "蒸馏装置", "EXP_INSTALLATION", ",\"Tags\":[\"separation\"]"));
            return folder;
        }

        [Fact]
        public void EachKindIsListed()
        {
            TestFolder folder = LocalFolder();
            // A second copy of a package under another folder is listed once.
            folder.WriteFile("Old/Burner_PC/Meta.json", Meta("Burner", "酒精灯", "EQUIPMENT", ",\"Tags\":[\"heating\"]"));
            IVLabPlatformCore core = folder.CreateCore(mode: RunTimeMode.Local);

            ICollection<ModuleEquipmentData> equips = null;
            core.RequestAllEquipments(null, null, 5, 0, (ok, l) => equips = l);
            // The second Burner package under Old/ must not give a second entry.
            Assert.Equal(new[] { "Beaker", "Burner" }, Codes(equips, e => e.Code));
            core.RequestEquipmentsByCodes(new[] { "Burner" }, 5, 0, (ok, l) => equips = l);
            Assert.Equal(new[] { "Burner" }, Codes(equips, e => e.Code));
            // The classify call filters by tag, and "glass" is Beaker's tag only.
            core.RequestClassifyEquipments(new[] { "glass" }, 5, 0, (ok, l) => equips = l);
            Assert.Equal(new[] { "Beaker" }, Codes(equips, e => e.Code));

            Assert.Equal(new[] { "Holder" }, Codes(core.GetAllComponents(), c => c.Code));
            Assert.Equal(new[] { "Holder" }, Codes(core.GetComponentsByCodes(new[] { "Holder" }), c => c.Code));
            Assert.Equal(new[] { "Colors" }, Codes(core.GetAllConfigs(), c => c.Code));
            Assert.Equal("颜色配置", core.GetConfigByCode("Colors").Name);
            ICollection<ModuleInstallationData> installs = null;
            // The first argument filters installations by tag, here Distiller's "separation".
            core.RequestAllInstallations(new[] { "separation" }, null, 5, 0, (ok, l) => installs = l);
            Assert.Equal(new[] { "Distiller" }, Codes(installs, i => i.Code));
            core.RequestInstallationsByCodes(new[] { "Distiller" }, 5, 0, (ok, l) => installs = l);
            Assert.Equal(new[] { "Distiller" }, Codes(installs, i => i.Code));
            // Contains rather than Equal leaves room for other drug packages in the shared
            // Resources folder.
            Assert.Contains("LocalAcid", Codes(core.GetAllDrugs(), d => d.Code));
            Assert.Equal(new[] { "LocalAcid" }, Codes(core.GetClassifiedDrugs("acid"), d => d.Code));
            Assert.Equal(new[] { "LocalAcid" }, Codes(core.GetDrugsByCodes(new[] { "LocalAcid" }), d => d.Code));
        }

        [Fact]
        public void DrugAndResourceDetailsComeFromTheirFolders()
        {
            IVLabPlatformCore core = LocalFolder().CreateCore(mode: RunTimeMode.Local);

            ModuleDrugData acid = core.GetDrugByCode("LocalAcid");
            Assert.Equal("盐酸", acid.MetaData.Name);
            Assert.Equal("Bottle", acid.MetaData.DrugCfg.ContainerCode);
            // The drug's own Name must match the name in its Meta.json.
            Assert.Equal("盐酸", acid.Name);

            // ConcreteType is expected to come from the Type field that Meta was given in extra.
            Assert.Equal("SPECIAL_EFFECTS", core.GetResourceByCode("LocalFlame").MetaData.ConcreteType);
            ICollection<ModuleResourceData> models = null;
            // "MODEL" filters resources by that same Type field, so only LocalTable matches.
            core.RequestAllResources("MODEL", 5, 0, (ok, l) => models = l);
            Assert.Equal(new[] { "LocalTable" }, Codes(models, r => r.Code));
            Assert.Equal(new[] { "LocalFlame" }, Codes(core.GetClassifiedResources("SPECIAL_EFFECTS"), r => r.Code));
        }

        [Fact]
        public void SwitchLanguageRenamesEquipments()
        {
            IVLabPlatformCore core = LocalFolder().CreateCore(mode: RunTimeMode.Local);
            // Before any switch, the name is the Chinese one, which both Meta.json and zh_CN.json
            // give.
            Assert.Equal("烧杯", core.GetEquipmentByCode("Beaker").Name);
            core.SwitchLanguage("en_US");
            // After switching to en_US, the name must come from Beaker's en_US.json.
            Assert.Equal("Beaker", core.GetEquipmentByCode("Beaker").Name);
        }

        [Fact]
        public void GetLanguagePkgOfAnEquipment()
        {
            IVLabPlatformCore core = LocalFolder().CreateCore(mode: RunTimeMode.Local, language: "en_US");
            // Translate reads the ObjName key from the package of the language the core was
            // created with, here en_US.
            Assert.Equal("Beaker", core.GetLanguagePkg("Beaker").Translate("ObjName"));
        }
    }
}
