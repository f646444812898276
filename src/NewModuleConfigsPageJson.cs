/*
 * Shape of one page of configs: the "items" list and the "total_count" field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleConfigsPageJson
    {
        [JsonProperty("items")]
        public List<NewModuleConfig> Items { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
