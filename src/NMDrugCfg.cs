/*
 * Newtonsoft.Json shapes for the V20 drug data format: a drug with its container code and a list
 * of ingredients. NewModuleDrugCfgV20 reads formula, amount, unit and dependency codes from these
 * ingredients. The [JsonProperty] attributes let the deserializer fill the internal setters.
 */
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
   

    internal class NewDrugCfgV20Src
    {
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; internal set; }
        [JsonProperty(PropertyName = "ContainerCode")]
        public string ContainerCode { get; internal set; }
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; internal set; }

        [JsonProperty(PropertyName = "Ingredient")]
        public List<DrugIngredientV20> Ingredientes { get; internal set; }
    }

    internal class DrugIngredientV20
    {
        [JsonProperty(PropertyName = "Formula")]
        public string Formula { get; internal set; }

        /// <summary>
        /// The text under "DependenceABName" may hold several codes joined by "|".
        /// </summary>
        [JsonProperty(PropertyName = "DependenceABName")]
        public string DependencyCode { get; internal set; }

        [JsonProperty(PropertyName = "DrugAmount")]
        public string Amount { get; internal set; }

        [JsonProperty(PropertyName = "UnitType")]
        public string UnitType { get; internal set; }
    }
}
