/*
 * Shape of one page of resources: the "items" list and the "total_count" field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleResourcePageJson
    {
        [JsonProperty("items")]
        public List<NewModuleResource> Items { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
