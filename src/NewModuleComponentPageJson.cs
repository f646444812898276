/*
 * Shape of one page of components: the "items" list and the "total_count" field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleComponentPageJson
    {
        [JsonProperty("items")]
        public List<NewModuleComponent> Items { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
