/*
 * Newtonsoft.Json shapes for the V21 drug data format. NewDrugCfgV21Src is the root that
 * NewModuleDrugCfgV21 wraps: its SolidCode becomes the single dependency code, ShowFormula is
 * shown as it stands, and DrugAttribute carries the amount and unit as text that the wrapper
 * parses. The two ingredient classes share key names but differ in types. SubDrugIngredientV21
 * adds "chemical" and reads "cover" as a double and "layer" as an int, while DrugIngredientV21
 * keeps both as strings.
 */
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewDrugCfgV21Src
    {
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; internal set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; internal set; }

        [JsonProperty(PropertyName = "ShowFormula")]
        public string DisplayFormula { get; internal set; }

        /// <summary>
        /// This value becomes the only entry that NewModuleDrugCfgV21 puts into DependentCodes.
        /// </summary>
        [JsonProperty(PropertyName = "SolidCode")]
        public string SolidCode { get; internal set; }

        [JsonProperty(PropertyName = "ContainerCode")]
        public string ContainerCode { get; internal set; }

        [JsonProperty(PropertyName = "DrugAttribute")]
        public DrugAttributeV21 Attribute { get; internal set; }
    }

    /// <summary>
    /// Only the "InstrumentType" key is mapped; other keys in the JSON are skipped on
    /// deserialization.
    /// </summary>
    internal class ContainerCfgV21
    {
        [JsonProperty(PropertyName = "InstrumentType")]
        public string ContainerType { get; internal set; }
    }

    internal class DrugIngredientV21
    {
        [JsonProperty(PropertyName = "DrugName")]
        public string Name { get; internal set; }

        [JsonProperty(PropertyName = "Formula")]
        public string Formula { get; internal set; }

        [JsonProperty(PropertyName = "PhyType")]
        public string PhyType { get; internal set; }

        [JsonProperty(PropertyName = "amount")]
        public string Amount { get; internal set; }

        [JsonProperty(PropertyName = "cover")]
        public string Cover { get; internal set; }

        [JsonProperty(PropertyName = "inChi")]
        public string InChi { get; internal set; }

        [JsonProperty(PropertyName = "layer")]
        public string Layer { get; internal set; }
    }

    internal class DrugAttributeV21
    {
        /// <summary>
        /// Both values stay text. NewModuleDrugCfgV21 parses DrugAmount to a double (0 when parsing
        /// fails) and UnitType to an int (0 when parsing fails, 1 when absent).
        /// </summary>
        [JsonProperty(PropertyName = "DrugAmount")]
        public string DrugAmount { get; internal set; }

        [JsonProperty(PropertyName = "UnitType")]
        public string UnitType { get; internal set; }
    }

    internal class SubDrugIngredientV21
    {
        [JsonProperty(PropertyName = "DrugName")]
        public string Name { get; internal set; }

        [JsonProperty(PropertyName = "Formula")]
        public string Formula { get; internal set; }

        [JsonProperty(PropertyName = "PhyType")]
        public string PhyType { get; internal set; }

        [JsonProperty(PropertyName = "amount")]
        public string Amount { get; internal set; }

        [JsonProperty(PropertyName = "chemical")]
        public string Chemical { get; internal set; }

        /// <summary>
        /// This is numeric, unlike the string Cover of DrugIngredientV21, so the JSON value must
        /// convert to a number.
        /// </summary>
        [JsonProperty(PropertyName = "cover")]
        public double Cover { get; internal set; }

        [JsonProperty(PropertyName = "inChi")]
        public string InChi { get; internal set; }

        [JsonProperty(PropertyName = "layer")]
        public int Layer { get; internal set; }
    }
}
