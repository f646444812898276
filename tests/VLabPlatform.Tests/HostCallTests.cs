/*
 * Tests the calls a host makes without a service: parsing a drug config from JSON, and
 * VersionCompareManager's decision whether a module needs an update. V10 has no ModelVersion and
 * uses the older field names, while V21 declares ModelVersion 2.1.0. Parse must give a different
 * class for each and still expose Code and ContainerCode for both. The LuaData parsers must accept
 * the drug either as an object or as a JSON string holding it.
 */
using VLabPlatform;
using Xunit;

namespace VLabPlatform.Tests
{
    /// <summary>
    /// The parsing and version calls that a host makes directly.
    /// </summary>
    public class HostCallTests
    {
        /// <summary>
        /// In this format, the asserts below expect Code to come from DrugABName, ContainerCode
        /// from InstrumentCode, and DependentCodes to include DependenceABName.
        /// </summary>
        private const string V10 = "{\"DrugName\":\"盐酸\",\"DrugABName\":\"Acid\",\"Formula\":\"HCl\",\"InstrumentCode\":\"Bottle\",\"DependenceABName\":\"Water\",\"DrugAmount\":50,\"UnitType\":1}";
        private const string V21 = "{\"ModelVersion\":\"2.1.0\",\"Code\":\"Salt\",\"Name\":\"氯化钠\",\"ShowFormula\":\"NaCl\",\"SolidCode\":\"Powder\",\"ContainerCode\":\"Jar\",\"DrugAttribute\":{\"DrugAmount\":\"20\",\"UnitType\":\"2\"}}";

        [Fact]
        public void ParseChoosesTheFormatByModelVersion()
        {
            AbstractDrugCfg v10 = AbstractDrugCfg.Parse(V10);
            Assert.Equal("Acid", v10.Code);
            Assert.Equal("Bottle", v10.ContainerCode);
            Assert.Contains("Water", v10.DependentCodes);

            AbstractDrugCfg v21 = AbstractDrugCfg.Parse(V21);
            Assert.Equal("Salt", v21.Code);
            Assert.Equal("Jar", v21.ContainerCode);
            Assert.NotEqual(v10.GetType(), v21.GetType());
            // A ModelVersion without a patch part, "2.1", must still be read as the newer format.
            Assert.Equal("Salt", AbstractDrugCfg.Parse(V21.Replace("2.1.0", "2.1")).Code);
        }

        [Fact]
        public void ParseFromLuaDataReadsTheDrugAsObjectOrAsString()
        {
            AbstractDrugCfg asObject = AbstractDrugCfg.ParseFromLuaData("{\"LuaData\":{\"DrugData\":" + V10 + "}}");
            Assert.Equal("Acid", asObject.Code);

            // Serializing a string yields a quoted JSON string literal, so DrugData holds the drug
            // as text that must be parsed a second time.
            string quoted = Newtonsoft.Json.JsonConvert.SerializeObject(V10);
            AbstractDrugCfg asString = AbstractDrugCfg.ParseFromLuaData("{\"LuaData\":{\"DrugData\":" + quoted + "}}");
            Assert.Equal("Acid", asString.Code);
        }

        [Fact]
        public void DrugDataParseFromString()
        {
            string quoted = Newtonsoft.Json.JsonConvert.SerializeObject(V10);
            Assert.Equal("盐酸", DrugData.ParseFromString("{\"LuaData\":{\"DrugData\":" + V10 + "}}").DrugName);
            // Here DrugData is an array whose single element is the quoted string.
            Assert.Equal("盐酸", DrugData.ParseFromString("{\"LuaData\":{\"DrugData\":[" + quoted + "]}}").DrugName);
            Assert.Null(DrugData.ParseFromString("{\"LuaData\":{}}"));
            // Replacing ":50" with ":2.5" changes only DrugAmount, which must keep its fraction
            // rather than be cut to 2.
            Assert.Equal(2.5, DrugData.ParseFromString("{\"LuaData\":{\"DrugData\":" + V10.Replace(":50", ":2.5") + "}}").DrugAmount);
        }

        [Fact]
        public void CalculateNeedUpdateFollowsEachCodesStrategy()
        {
            VersionCompareManager manager = VersionCompareManager.Instance;
            // Each code names a strategy. KeepOld never updates. TakeLarger updates when the
            // second version is larger (1.0.0 to 2.0.0), or when versions are equal and the second
            // release number is larger (1 to 2). TakeRemote updates even to a smaller version. A
            // code that is not listed gives false.
            Assert.False(manager.CalculateNeedUpdate("KeepOld", "1.0.0", "1", "2.0.0", "1"));
            Assert.True(manager.CalculateNeedUpdate("TakeLarger", "1.0.0", "1", "2.0.0", "1"));
            Assert.False(manager.CalculateNeedUpdate("TakeLarger", "2.0.0", "1", "1.0.0", "1"));
            Assert.True(manager.CalculateNeedUpdate("TakeLarger", "2.0.0", "1", "2.0.0", "2"));
            Assert.True(manager.CalculateNeedUpdate("TakeRemote", "2.0.0", "1", "1.0.0", "1"));
            Assert.False(manager.CalculateNeedUpdate("Unlisted", "2.0.0", "1", "1.0.0", "1"));
        }
    }
}
