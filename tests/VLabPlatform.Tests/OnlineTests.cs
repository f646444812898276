/*
 * Checks the SDP101 online core request by request: listings, pages, code look-ups and versioned
 * queries. It also checks the getters that read what those requests stored and merged with package
 * folders written to disk. Each test writes any Meta.json, Data.json or language files it needs,
 * builds a core, and captures the success callback's argument in a local. Errors go to Fail, so an
 * unexpected error callback ends the test. Later tests change the core after creation through
 * SwitchLanguage, UpdatePlayerVersion and UpdateConfig, and check that the next request uses the
 * new setting.
 */
using System.Collections.Generic;
using System.Linq;
using VLabInterface;
using VLabPlatform;
using Xunit;
using static VLabPlatform.Tests.TestFolder;

namespace VLabPlatform.Tests
{
    /// <summary>
    /// The SDP101 online core against the module service stand-in.
    /// </summary>
    public class OnlineTests
    {
        /// <summary>
        /// Assert.Fail throws, so the return is never reached. The message leads with the error
        /// code so a failure shows which code the core reported.
        /// </summary>
        private static ErrorInfo Fail(ErrorInfo error)
        {
            Assert.Fail(error.Code + ": " + error.Message);
            return error;
        }

        [Fact]
        public void Equipments()
        {
            TestFolder folder = TestFolder.Online();
            folder.WriteFile("Beaker_PC/Meta.json", "{\"Code\":\"Beaker\",\"LabObjName\":\"烧杯\",\"Version\":\"1.0.0\",\"ResourceType\":\"EQUIPMENT\"}");
            IVLabPlatformCore core = folder.CreateCore();

            ICollection<ModuleEquipmentData> found = null;
            core.RequestAllEquipments(new[] { "glass", "container" }, "tube", 5, 0, (ok, list) => found = list, e => Fail(e));
            // Two classes and the search text tube narrow the equipments to TestTube alone.
            Assert.Equal(new[] { "TestTube" }, Codes(found, e => e.Code));
            // The search text reaches the service whole: no keyword holds "cup&tube", so no list.
            core.RequestAllEquipments(null, "cup&tube", 5, 0, (ok, list) => found = list, e => Fail(e));
            // found held TestTube before this call, so a null here means the success callback ran
            // with a null list rather than an empty one.
            Assert.Null(found);

            ModuleEquipmentDataList page = null;
            core.RequestAllEquipmentsByPage(null, null, 2, 3, 5, 0, (ok, list) => page = list, e => Fail(e));
            Assert.Equal(4, page.TotalCount);
            // With four equipments and a page size of three, page 2 holds only the fourth,
            // Balance.
            Assert.Equal(new[] { "Balance" }, Codes(page.Items, e => e.Code));

            core.RequestEquipmentsByCodes(new[] { "Burner" }, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "Burner" }, Codes(found, e => e.Code));
            core.RequestEquipmentsByCodes(new[] { "Beaker", "Burner", "Missing" }, 5, 0, (ok, list) => found = list, e => Fail(e));
            // Missing is unknown, so it is left out of the answer and does not reach the error
            // callback.
            Assert.Equal(new[] { "Beaker", "Burner" }, Codes(found, e => e.Code));

            core.RequestClassifyEquipments(new[] { "heating" }, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "Burner" }, Codes(found, e => e.Code));

            Assert.Equal("酒精灯", core.GetEquipmentByCode("Burner").Name);
            Assert.Equal("烧杯", core.GetEquipmentMetaDataByCode("Beaker").Name);
            // Only Beaker has a Meta.json on disk, so Burner has equipment data from the request
            // but no local metadata.
            Assert.Null(core.GetEquipmentMetaDataByCode("Burner"));
        }

        [Fact]
        public void Components()
        {
            IVLabPlatformCore core = TestFolder.Online().CreateCore();
            ICollection<ModuleComponentData> found = null;
            core.RequestAllComponents("BUSINESS", 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "Pipe", "Stopper" }, Codes(found, c => c.Code));

            ModuleComponentDataList page = null;
            // An empty type is sent here. The total of three, against two for BUSINESS above,
            // shows that it does not narrow the list.
            core.RequestAllComponentsByPage("", 1, 2, 5, 0, (ok, list) => page = list, e => Fail(e));
            Assert.Equal(3, page.TotalCount);
            Assert.Equal(2, page.Items.Count);

            core.RequestComponentsByCodes(new[] { "Holder", "Stopper" }, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "Holder", "Stopper" }, Codes(found, c => c.Code));
            // With no package folder written in this test, this name can only come from the code
            // request's answer.
            Assert.Equal("支架", core.GetComponentByCode("Holder").Name);
        }

        [Fact]
        public void Drugs()
        {
            TestFolder folder = TestFolder.Online();
            folder.WriteFile("Water_PC/Meta.json", "{\"Code\":\"Water\",\"Name\":\"水\",\"Version\":\"1.0.0\",\"ResourceType\":\"DRUG\"}");
            folder.WriteFile("Acid_PC/Meta.json", "{\"Code\":\"Acid\",\"Name\":\"盐酸\",\"Version\":\"1.0.0\",\"ResourceType\":\"DRUG\"}");
            folder.WriteFile("Water_PC/Data.json", "{\"ModelVersion\":\"2.1\",\"Code\":\"Water\",\"Name\":\"水\",\"ShowFormula\":\"H2O\",\"SolidCode\":\"\",\"ContainerCode\":\"Beaker\",\"DrugAttribute\":{\"DrugAmount\":\"100\",\"UnitType\":\"1\"}}");
            // The core starts in en_US, so names are expected in English even where the local
            // Meta.json holds another name.
            IVLabPlatformCore core = folder.CreateCore(language: "en_US");

            ICollection<ModuleDrugData> found = null;
            core.RequestAllDrugs(new[] { "acid" }, null, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal("Hydrochloric acid", found.Single().Name);
            ModuleDrugDataList page = null;
            core.RequestAllDrugsByPage(null, "Na", 1, 10, 5, 0, (ok, list) => page = list, e => Fail(e));
            Assert.Equal(new[] { "Salt" }, Codes(page.Items, d => d.Code));
            // Codes asked as Salt, Acid come back as Acid, Salt, so the answer does not follow the
            // request order.
            core.RequestDrugsByCodes(new[] { "Salt", "Acid" }, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "Acid", "Salt" }, Codes(found, d => d.Code));

            ModuleDrugData water = core.GetDrugByCode("Water");
            Assert.Equal("Water", water.Code);
            // The ShowFormula field of Data.json is exposed as DrugCfg.DisplayFormula on the
            // drug's metadata.
            Assert.Equal("H2O", water.MetaData.DrugCfg.DisplayFormula);
            // A package without Data.json has no config.
            Assert.Equal("", core.GetDrugByCode("Acid").MetaData.DrugInfo);
        }

        [Fact]
        public void Installations()
        {
            TestFolder folder = TestFolder.Online();
            folder.WriteFile("Distiller_PC/Meta.json", "{\"Code\":\"Distiller\",\"Name\":\"蒸馏装置\",\"Version\":\"1.0.0\",\"ReleaseNumber\":\"7\",\"ResourceType\":\"EXP_INSTALLATION\"}");
            IVLabPlatformCore core = folder.CreateCore();
            ICollection<ModuleInstallationData> found = null;
            core.RequestAllInstallations(new[] { "gas" }, null, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "GasMaker" }, Codes(found, i => i.Code));
            ModuleInstallationDataList page = null;
            core.RequestAllInstallationsByPage(null, null, 1, 1, 5, 0, (ok, list) => page = list, e => Fail(e));
            // Page size 1 over two installations gives a total of 2 and one item on page 1.
            Assert.Equal(2, page.TotalCount);
            Assert.Single(page.Items);
            core.RequestInstallationsByCodes(new[] { "Distiller" }, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal("蒸馏装置", found.Single().Name);
            // LocalReleaseNum is the ReleaseNumber written in Distiller's local Meta.json.
            Assert.Equal("7", core.GetInstallationByCode("Distiller").LocalReleaseNum);
        }

        [Fact]
        public void Configs()
        {
            IVLabPlatformCore core = TestFolder.Online().CreateCore();
            ICollection<ModuleConfigData> found = null;
            core.RequestAllConfigs(5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "AcidReactions", "Colors", "Reactions" }, Codes(found, c => c.Code));
            ModuleConfigDataList page = null;
            core.RequestAllConfigsByPage(2, 1, 5, 0, (ok, list) => page = list, e => Fail(e));
            Assert.Equal(3, page.TotalCount);
            // Page 2 with size 1 over three configs gives the second config alone.
            Assert.Single(page.Items);
            core.RequestConfigByCode("Colors", 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal("颜色配置", found.Single().Name);
            Assert.Equal("Colors", core.GetConfigByCode("Colors").Code);
        }

        [Fact]
        public void Resources()
        {
            IVLabPlatformCore core = TestFolder.Online().CreateCore();
            ICollection<ModuleResourceData> found = null;
            core.RequestAllResources("MODEL", 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal(new[] { "Table" }, Codes(found, r => r.Code));
            ModuleResourceDataList page = null;
            core.RequestAllResourcesByPage(null, 1, 2, 5, 0, (ok, list) => page = list, e => Fail(e));
            Assert.Equal(3, page.TotalCount);
            Assert.Equal(2, page.Items.Count);
            core.RequestResourcesByCodes(new[] { "Flame", "Smoke" }, 5, 0, (ok, list) => found = list, e => Fail(e));
            // Asked without a version, Flame comes back at 1.2.0. Single is used because the order
            // of the answer is not checked.
            Assert.Equal("1.2.0", found.Single(r => r.Code == "Flame").OnlineVersion);

            ModuleResourceData one = null;
            // A versioned request returns the version asked for, 1.1.0, not the 1.2.0 of the plain
            // request.
            core.RequestResourceByCodeForVersion("Flame", "1.1.0", 5, 0, (ok, r) => one = r, e => Fail(e));
            Assert.Equal("1.1.0", one.OnlineVersion);
            // Each item carries its own version, so one request can mix Flame at 1.0.0 with Table
            // at 2.0.0.
            core.RequestResourcesByCodesForVersion(new[] { new ResourceResItem("Flame", "1.0.0"), new ResourceResItem("Table", "2.0.0") }, 5, 0, (ok, list) => found = list, e => Fail(e));
            Assert.Equal("1.0.0", found.Single(r => r.Code == "Flame").OnlineVersion);
            Assert.Equal("2.0.0", found.Single(r => r.Code == "Table").OnlineVersion);
        }

        [Fact]
        public void LanguagePackages()
        {
            TestFolder folder = TestFolder.Online();
            folder.WriteFile("Beaker_PC/Meta.json", "{\"Code\":\"Beaker\",\"LabObjName\":\"烧杯\",\"Version\":\"1.0.0\",\"ResourceType\":\"EQUIPMENT\"}");
            folder.WriteFile("Beaker_PC/Language/en_US.json", "{\"ObjName\":\"Beaker\"}");
            IVLabPlatformCore core = folder.CreateCore(language: "en_US");

            ModuleLanguagePkgData one = null;
            // Burner has no local folder, yet the package is returned and tagged with the core's
            // language, en_US.
            core.RequestLanguagePkg(new LanguageResItem("Burner", "1.0.0"), 5, 0, (ok, p) => one = p, e => Fail(e));
            Assert.Equal("Burner", one.Code);
            Assert.Equal("en_US", one.LanguageCode);
            ICollection<ModuleLanguagePkgData> list = null;
            core.RequestLanguagePkgs(new[] { new LanguageResItem("Beaker", "1.0.0"), new LanguageResItem("TestTube", "1.0.0") }, 5, 0, (ok, l) => list = l, e => Fail(e));
            Assert.Equal(new[] { "Beaker", "TestTube" }, Codes(list, p => p.Code));

            // Translate looks the key up in Beaker's local en_US.json, whose ObjName is Beaker.
            Assert.Equal("Beaker", core.GetLanguagePkg("Beaker").Translate("ObjName"));
        }

        [Fact]
        public void SwitchLanguageRenamesListedItems()
        {
            TestFolder folder = TestFolder.Online();
            folder.WriteFile("Beaker_PC/Meta.json", "{\"Code\":\"Beaker\",\"LabObjName\":\"烧杯\",\"Version\":\"1.0.0\",\"ResourceType\":\"EQUIPMENT\"}");
            folder.WriteFile("Beaker_PC/Language/zh_CN.json", "{\"ObjName\":\"烧杯\"}");
            folder.WriteFile("Beaker_PC/Language/en_US.json", "{\"ObjName\":\"Beaker\"}");
            folder.WriteFile("Holder_PC/Meta.json", "{\"Code\":\"Holder\",\"Name\":\"支架\",\"Version\":\"1.0.0\",\"ResourceType\":\"COMPONENT\"}");
            folder.WriteFile("Holder_PC/Language/zh_CN.json", "{\"ObjName\":\"支架\"}");
            folder.WriteFile("Holder_PC/Language/en_US.json", "{\"ObjName\":\"Holder\"}");
            folder.WriteFile("Salt_PC/Meta.json", "{\"Code\":\"Salt\",\"Name\":\"氯化钠\",\"Version\":\"1.0.0\",\"ResourceType\":\"DRUG\"}");
            folder.WriteFile("Salt_PC/Data.json", "{\"ModelVersion\":\"2.1.0\",\"Code\":\"Salt\",\"Name\":\"氯化钠\",\"ContainerCode\":\"Jar\"}");
            folder.WriteFile("Salt_PC/Language/Data_en_US.json", "{\"ModelVersion\":\"2.1.0\",\"Code\":\"Salt\",\"Name\":\"Sodium chloride\",\"ContainerCode\":\"Jar\"}");
            // No language is given, and the first names expected match both Meta.json and the
            // zh_CN files. Each item is requested once so the getters below can find it.
            IVLabPlatformCore core = folder.CreateCore();
            core.RequestEquipmentsByCodes(new[] { "Beaker" }, 5, 0, null, e => Fail(e));
            core.RequestComponentsByCodes(new[] { "Holder" }, 5, 0, null, e => Fail(e));
            core.RequestDrugsByCodes(new[] { "Salt" }, 5, 0, null, e => Fail(e));
            Assert.Equal(new[] { "烧杯", "支架", "氯化钠" }, new[] { core.GetEquipmentByCode("Beaker").Name, core.GetComponentByCode("Holder").Name, core.GetDrugByCode("Salt").Name });

            // After the switch, equipment and component names come from ObjName in the en_US
            // files, and the drug name comes from Language/Data_en_US.json.
            core.SwitchLanguage("en_US");
            Assert.Equal(new[] { "Beaker", "Holder", "Sodium chloride" }, new[] { core.GetEquipmentByCode("Beaker").Name, core.GetComponentByCode("Holder").Name, core.GetDrugByCode("Salt").Name });

            // Marking an item dirty is read back as dirty.
            core.GetEquipmentByCode("Beaker").IsMetaDirty = true;
            core.GetDrugByCode("Salt").IsMetaDirty = true;
            Assert.True(core.GetEquipmentByCode("Beaker").IsMetaDirty && core.GetDrugByCode("Salt").IsMetaDirty);
        }

        [Fact]
        public void PlayerAndEngineVersionsReachTheQuery()
        {
            // The core is built with player version 3.1.0 and then moved to 3.2.0, and only the
            // newer value is expected in the query.
            IVLabPlatformCore core = TestFolder.Online().CreateCore(playerVersion: "3.1.0", engineVersion: "2019.4");
            core.UpdatePlayerVersion("3.2.0");
            core.RequestAllConfigs(5, 0, (ok, list) => { }, e => Fail(e));
            // Host is static, so the log may hold requests from other tests. Contains needs only
            // one matching query, and the scan runs under a lock on the log itself.
            lock (TestFolder.Host.Requests)
            {
                Assert.Contains(TestFolder.Host.Requests, r => r.Contains("max_player_version=3.2.0&max_engine_version=2019.4"));
            }
        }

        [Fact]
        public void UpdateConfigPointsTheCoreAtAnotherService()
        {
            TestFolder folder = TestFolder.Online();
            IVLabPlatformCore core = folder.CreateCore();
            // The config written here names a port with no listener, as the failure message
            // assumes. The failed connection is reported as Unknown.
            core.UpdateConfig(folder.WriteConfig("Closed.json", "http://127.0.0.1:" + TestFolder.FreePort()));
            ErrorInfo error = null;
            core.RequestAllConfigs(5, 0, (ok, list) => Assert.Fail("the closed port answered"), e => error = e);
            Assert.Equal(ErrorCode.Unknown, error.Code);
        }

        [Fact]
        public void ServiceErrorsReachErrorCallback()
        {
            TestFolder folder = TestFolder.Online();
            IVLabPlatformCore core = folder.CreateCore();
            // The service config is edited on disk and re-read through UpdateConfig, so the core
            // picks up the changed paths.
            string config = System.IO.File.ReadAllText(folder.ServiceCfgPath);
            // The list request sent to the page API lacks page and size: the service answers 400.
            System.IO.File.WriteAllText(folder.ServiceCfgPath, config.Replace("\"/api/v1/equipments\"", "\"/api/v1/equipments/page\"")
                .Replace("\"/api/v1/drugs\"", "\"/api/v1/drug/Water\""));
            core.UpdateConfig(folder.ServiceCfgPath);

            ErrorInfo error = null;
            core.RequestAllEquipments(null, null, 5, 0, (ok, list) => Assert.Fail("a 400 answered"), e => error = e);
            // The 400 status reaches the error callback as whatever code
            // ErrorCoder.ResolveErrorCode maps it to.
            Assert.Equal(ErrorCoder.ResolveErrorCode(400), error.Code);

            // One drug where a list is expected does not parse.
            error = null;
            // error is cleared first so the value left by the 400 case cannot satisfy the next
            // check. The parse failure is reported as Unknow, a separate member from the Unknown
            // of a failed connection.
            core.RequestAllDrugs(null, null, 5, 0, (ok, list) => Assert.Fail("a wrong body answered"), e => error = e);
            Assert.Equal(ErrorCode.Unknow, error.Code);
        }
    }
}
