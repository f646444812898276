/*
 * Checks the Module101 core, which maps numeric equipment ids to codes through OldEquipInfo.json
 * and reads each item's .ndlab package from its own _PC folder. Each test builds a fresh core with
 * OldCore. It then either makes a listing request whose success callback stores the list in a
 * local, or calls a getter that reads what an earlier request filled. The assertions read the
 * stored list right after each request returns, so they count on the callbacks having run by then.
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
    /// The Module101 core against the old service of the stand-in, with .ndlab packages on disk.
    /// </summary>
    public class Module101Tests
    {
        /// <summary>
        /// Writes the id-to-code table and three packages. Beaker names 1002 as a slave, which the
        /// table turns into Flask, while Flask and Lamp name none.
        /// </summary>
        private static IVLabPlatformCore OldCore()
        {
            TestFolder folder = TestFolder.Online();
            folder.WriteFile("OldEquipInfo.json", "[{\"id\":1001,\"code\":\"Beaker\"},{\"id\":1002,\"code\":\"Flask\"},{\"id\":1003,\"code\":\"Lamp\"}]");
            folder.WriteFile("Beaker_PC/Beaker.ndlab", "{\"ID\":1001,\"LabObjVersion\":\"1.0.0.2\",\"Name\":\"Beaker\",\"LabObjName\":\"烧杯\",\"Slaves\":\"1002\"}");
            folder.WriteFile("Flask_PC/Flask.ndlab", "{\"ID\":1002,\"LabObjVersion\":\"1.0.0.1\",\"Name\":\"Flask\",\"LabObjName\":\"烧瓶\"}");
            folder.WriteFile("Lamp_PC/Lamp.ndlab", "{\"ID\":1003,\"LabObjVersion\":\"1.0.0.1\",\"Name\":\"Lamp\",\"LabObjName\":\"酒精灯\"}");
            return folder.CreateCore(ServicePlatform.Module101);
        }

        [Fact]
        public void Equipments()
        {
            IVLabPlatformCore core = OldCore();
            ICollection<ModuleEquipmentData> found = null;
            core.RequestAllEquipments(null, null, 5, 0, (ok, l) => found = l, e => Assert.Fail(e.Message));
            Assert.Equal(new[] { "Beaker", "Flask", "Lamp" }, Codes(found, e => e.Code));
            core.RequestEquipmentsByCodes(new[] { "Beaker", "Lamp" }, 5, 0, (ok, l) => found = l, e => Assert.Fail(e.Message));
            Assert.Equal(new[] { "Beaker", "Lamp" }, Codes(found, e => e.Code));
            core.RequestClassifyEquipments(new[] { "Generic" }, 5, 0, (ok, l) => found = l, e => Assert.Fail(e.Message));
            Assert.Equal(new[] { "Lamp" }, Codes(found, e => e.Code));

            Assert.Equal(new[] { "Lamp" }, Codes(core.GetClassifiedEquipments("Generic"), e => e.Code));
            Assert.Equal(new[] { "Beaker", "Flask" }, Codes(core.GetClassifiedEquipments(new[] { "SubEquipment" }), e => e.Code));
            // Each class alone yields items but no item is in both, so the empty result shows that
            // several classes narrow the match rather than widen it.
            Assert.Empty(core.GetClassifiedEquipments(new[] { "SubEquipment", "Generic" }));
        }

        [Fact]
        public void PackagesOnDisk()
        {
            IVLabPlatformCore core = OldCore();
            // The listing is requested only to fill the tables that the getters below read, so no
            // success callback is given.
            core.RequestAllEquipments(null, null, 5, 0, null, e => Assert.Fail(e.Message));
            Assert.Equal("Flask", core.GetEquipCodeByID(1002));
            Assert.Equal("1.0.0.2", core.GetEquipmentMetaDataByCode("Beaker").Version);
            // Beaker's slave 1002 resolves to Flask through the table, and both are current.
            Assert.Equal(ModulePackageState.Local, core.GetEquipmentByCode("Beaker").PackageStatus);
            Assert.Equal(ModulePackageState.Update, core.GetEquipmentByCode("Lamp").PackageStatus);
        }

        [Fact]
        public void ComponentsByCodes()
        {
            IVLabPlatformCore core = OldCore();
            ICollection<ModuleComponentData> found = null;
            core.RequestComponentsByCodes(new[] { "Clamp", "Beaker" }, 5, 0, (ok, l) => found = l, e => Assert.Fail(e.Message));
            // Beaker is an equipment, not a component, so it is dropped from the answer without
            // reaching the error callback.
            Assert.Equal(new[] { "Clamp" }, Codes(found, c => c.Code));
            ErrorInfo error = null;
            // An empty code list goes to the error callback with InvalidParam instead of
            // succeeding with nothing.
            core.RequestComponentsByCodes(new List<string>(), 5, 0, null, e => error = e);
            Assert.Equal(ErrorCode.InvalidParam, error.Code);
        }
    }
}
