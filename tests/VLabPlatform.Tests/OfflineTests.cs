/*
 * Checks that the SDP101 core in offline mode answers listings, pages and code look-ups from the
 * disk caches that an online core wrote into the same folder. FedCores drives one online core
 * through every listing kind, then builds an offline core on that folder. The tests compare the
 * offline answers with what the online core holds. The last test skips the online step and lets
 * the offline core find items by scanning package folders.
 */
using System.Collections.Generic;
using System.Linq;
using VLabPlatform;
using Xunit;
using static VLabPlatform.Tests.TestFolder;

namespace VLabPlatform.Tests
{
    /// <summary>
    /// The SDP101 offline core answers from the disk caches that an online core filled.
    /// </summary>
    public class OfflineTests
    {
        /// <summary>
        /// Only Beaker gets a package folder, which is what later makes Beaker Local and Burner
        /// Online.
        /// </summary>
        private static (IVLabPlatformCore online, IVLabPlatformCore offline) FedCores()
        {
            TestFolder folder = TestFolder.Online();
            folder.WriteFile("Beaker_PC/Meta.json", "{\"Code\":\"Beaker\",\"LabObjName\":\"烧杯\",\"Version\":\"1.0.0\",\"ResourceType\":\"EQUIPMENT\"}");
            IVLabPlatformCore online = folder.CreateCore();
            // Each kind is received at least ten times, so every cache is written.
            for (int i = 0; i < 5; i++)
            {
                // No callbacks are passed, because the results matter only as the content of the
                // online core's caches on disk.
                online.RequestAllEquipments(null, null, 5, 0);
                online.RequestAllComponents(null, 5, 0);
                online.RequestAllDrugs(null, null, 5, 0);
                online.RequestAllInstallations(null, null, 5, 0);
                online.RequestAllConfigs(5, 0);
                online.RequestAllResources(null, 5, 0);
            }
            // The offline core is built on the same folder, so it reads the caches just written.
            return (online, folder.CreateCore(mode: RunTimeMode.Offline));
        }

        [Fact]
        public void OfflineCoreListsWhatTheOnlineCoreReceived()
        {
            var (online, offline) = FedCores();
            ICollection<ModuleEquipmentData> equips = null;
            offline.RequestAllEquipments(null, null, 5, 0, (ok, l) => equips = l);
            Assert.Equal(Codes(online.GetAllEquipments(), e => e.Code), Codes(equips, e => e.Code));
            ICollection<ModuleComponentData> comps = null;
            offline.RequestAllComponents(null, 5, 0, (ok, l) => comps = l);
            Assert.Equal(Codes(online.GetAllComponents(), c => c.Code), Codes(comps, c => c.Code));
            ICollection<ModuleDrugData> drugs = null;
            offline.RequestAllDrugs(null, null, 5, 0, (ok, l) => drugs = l);
            Assert.Equal(Codes(online.GetAllDrugs(), d => d.Code), Codes(drugs, d => d.Code));
            ICollection<ModuleInstallationData> installs = null;
            offline.RequestAllInstallations(null, null, 5, 0, (ok, l) => installs = l);
            // Installations are checked against a fixed list rather than against the online core's
            // getter.
            Assert.Equal(new[] { "Distiller", "GasMaker" }, Codes(installs, i => i.Code));
            ICollection<ModuleConfigData> configs = null;
            offline.RequestAllConfigs(5, 0, (ok, l) => configs = l);
            Assert.Equal(Codes(online.GetAllConfigs(), c => c.Code), Codes(configs, c => c.Code));
            ICollection<ModuleResourceData> res = null;
            offline.RequestAllResources(null, 5, 0, (ok, l) => res = l);
            Assert.Equal(Codes(online.GetAllResources(), r => r.Code), Codes(res, r => r.Code));
            // Four equipments are expected here, which the paging test below splits into three and
            // one.
            Assert.Equal(4, equips.Count);
        }

        [Fact]
        public void LookUpsInTheCaches()
        {
            IVLabPlatformCore offline = FedCores().offline;

            ModuleEquipmentDataList page = null;
            offline.RequestAllEquipmentsByPage(null, null, 1, 3, 5, 0, (ok, l) => page = l);
            // Pages count from 1: with four items and a size of three, page 1 holds three items
            // and page 2 holds the single remaining one.
            Assert.Equal(4, page.TotalCount);
            Assert.Equal(3, page.Items.Count);
            offline.RequestAllEquipmentsByPage(null, null, 2, 3, 5, 0, (ok, l) => page = l);
            Assert.Single(page.Items);

            ICollection<ModuleDrugData> drugs = null;
            offline.RequestDrugsByCodes(new[] { "Salt", "Acid" }, 5, 0, (ok, l) => drugs = l);
            // The answer comes back as Acid, Salt, not in the order the codes were asked.
            Assert.Equal(new[] { "Acid", "Salt" }, Codes(drugs, d => d.Code));

            ICollection<ModuleEquipmentData> equips = null;
            offline.RequestClassifyEquipments(new[] { "glass", "container" }, 5, 0, (ok, l) => equips = l);
            Assert.Equal(new[] { "Beaker", "TestTube" }, Codes(equips, e => e.Code));

            ICollection<ModuleConfigData> configs = null;
            offline.RequestConfigByCode("AcidReactions", 5, 0, (ok, l) => configs = l);
            Assert.Equal(new[] { "AcidReactions" }, Codes(configs, c => c.Code));

            ModuleEquipmentData beaker = offline.GetEquipmentByCode("Beaker");
            Assert.Equal("烧杯", beaker.Name);
            Assert.Equal(ModulePackageState.Local, beaker.PackageStatus);
            // Burner is known only from the cache and has no package folder, so it is expected as
            // Online.
            Assert.Equal(ModulePackageState.Online, offline.GetEquipmentByCode("Burner").PackageStatus);
        }

        [Fact]
        public void ResourcesFoundInTheirPackageFoldersStayInTheCache()
        {
            // No online core runs here: the offline core is built straight on a folder that has
            // package folders but no caches filled by a service.
            TestFolder folder = new TestFolder("http://127.0.0.1:1");
            folder.WriteFile("Rope_PC/Meta.json", "{\"Id\":\"p1\",\"Code\":\"Rope\",\"Name\":\"绳\",\"Version\":\"1.0.0\",\"ResourceType\":\"RESOURCE\",\"Type\":\"MODEL\"}");
            folder.WriteFile("NewModule/ModuleConfigData.json", "{}");
            // A folder holding only a config cache file sits between the two resource folders, and
            // both resources must still be found.
            folder.WriteFile("Sand_PC/Meta.json", "{\"Id\":\"p2\",\"Code\":\"Sand\",\"Name\":\"沙\",\"Version\":\"1.0.0\",\"ResourceType\":\"RESOURCE\",\"Type\":\"MODEL\"}");
            IVLabPlatformCore offline = folder.CreateCore(mode: RunTimeMode.Offline);
            Assert.Equal("Rope", offline.GetResourceByCode("Rope").Code);
            Assert.Equal("Sand", offline.GetResourceByCode("Sand").Code);
            Assert.Equal(new[] { "Rope", "Sand" }, Codes(offline.GetAllResources(), r => r.Code));
            // A cache file that is not a list is logged and read as empty.
            Assert.Empty(offline.GetAllConfigs());
        }
    }
}
