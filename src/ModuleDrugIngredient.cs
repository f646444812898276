/*
 * Describes one drug ingredient as deserialized with Newtonsoft.Json. Each property is bound to
 * the JSON key in its JsonProperty attribute rather than to its C# name, so DrugCode reads
 * "DrugABName" and DrugTypeId reads "SoleID". Every value except IngredientAmount is kept as text,
 * and DrugData.CopyFrom does the numeric parsing and logs the values that fail.
 */
using Newtonsoft.Json;
using System;

namespace VLabPlatform
{
    [Obsolete]
    public class ModuleDrugIngredient
    {
        [JsonProperty("Concentration")]
        public string Concentration { get; internal set; }

        [JsonProperty("DependenceABName")]
        public string DependencyCode { get; internal set; }

        [JsonProperty("DependenceId")]
        public string DependencyId { get; internal set; }

        [JsonProperty("DrugABName")]
        public string DrugCode { get; internal set; }

        [JsonProperty("SoleID")]
        public string DrugTypeId { get; internal set; }

        [JsonProperty("DrugAmount")]
        public string DrugAmount { get; internal set; }

        [JsonProperty("DrugCreateType")]
        public string DrugCreateType { get; internal set; }

        [JsonProperty("DrugId")]
        public string DrugStoreId { get; internal set; }

        [JsonProperty("DrugName")]
        public string DrugName { get; internal set; }

        [JsonProperty("DrugType")]
        public string DrugType { get; internal set; }

        [JsonProperty("ExInfo")]
        public string ExtraInfo { get; internal set; }

        [JsonProperty("FlowType")]
        public string FlowType { get; internal set; }

        [JsonProperty("Formula")]
        public string DrugFormula { get; internal set; }

        [JsonProperty("InstrumnetId")]
        public string InstrumnetId { get; internal set; }

        [JsonProperty("InstrumnetType")]
        public string InstrumnetType { get; internal set; }

        [JsonProperty("IsClamped")]
        public string IsClamped { get; internal set; }

        [JsonProperty("LabelType")]
        public string LabelType { get; internal set; }

        [JsonProperty("PutInstrument")]
        public string PutInstrument { get; internal set; }

        [JsonProperty("SubDrug")]
        public string SubDrug { get; internal set; }

        [JsonProperty("UnitType")]
        public string UnitType { get; internal set; }

        /// <summary>
        /// Bound to the "UsedSubject" key; CopyFrom stores it in DrugData.UsedSubject.
        /// </summary>
        [JsonProperty("UsedSubject")]
        public string SubSubject { get; internal set; }

        /// <summary>
        /// The three lowercase keys ("inChi", "formula", "amount") are separate from "Formula" and
        /// "DrugAmount" and are not read by DrugData.CopyFrom.
        /// </summary>
        [JsonProperty("inChi")]
        public string IngredientInChi { get; internal set; }

        [JsonProperty("formula")]
        public string IngredientFormula { get; internal set; }

        [JsonProperty("amount")]
        public double IngredientAmount { get; internal set; }
    }
}
