/*
 * Shape of one page of drugs: the "items" list and the "total_count" field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleDrugsPageJson
    {
        [JsonProperty("items")]
        public List<NewModuleDrug> Items { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
