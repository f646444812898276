/*
 * Shape of one page of equipment: the "items" list and the "total_count" field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleEquipmentPageJson
    {
        [JsonProperty("items")]
        public List<NewModuleEquipment> Items { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
