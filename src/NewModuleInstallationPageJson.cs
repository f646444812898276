/*
 * Shape of one page of installations: the "items" list and the "total_count" field, mapped from
 * JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleInstallationPageJson
    {
        [JsonProperty("items")]
        public List<NewModuleInstallation> Items { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
