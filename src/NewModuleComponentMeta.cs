/*
 * Maps the JSON of a component's meta file; NewModuleComponentData.ReadMetaData uses this type
 * when the equipment markers are absent. Some properties are bound to keys with other names:
 * TypeId reads "OldId" and Platform reads "Standalone".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleComponentMeta
    {
        [JsonProperty("Code")]
        public string Code { get; internal set; }

        [JsonProperty("OldId")]
        public int TypeId { get; internal set; }

        [JsonProperty("Name")]
        public string Name { get; internal set; }

        [JsonProperty("Version")]
        public string Version { get; internal set; }

        /// <summary>
        /// Held as a long, so CRC values above the int range still deserialize.
        /// </summary>
        [JsonProperty("CRC")]
        public long Crc { get; internal set; }

        [JsonProperty("Standalone")]
        public string Platform { get; internal set; }

        [JsonProperty("ModelVersion")]
        public string ModelVersion { get; internal set; }

        [JsonProperty("ReleaseNumber")]
        public string ReleaseNum { get; internal set; }

        [JsonProperty("MinEngineVersion")]
        public string MinEngineVersion { get; internal set; }

        [JsonProperty("MinPlayerVersion")]
        public string MinPlayerVersion { get; internal set; }

        [JsonProperty("ResourceType")]
        public string ResourceType { get; internal set; }

        /// <summary>
        /// Entries use PascalCase keys and deserialize into NewMetaDependencyItem, which
        /// NewModuleDependency can also wrap.
        /// </summary>
        [JsonProperty("Dependencies")]
        public List<NewMetaDependencyItem> Dependencies { get; internal set; }

        [JsonProperty("IsIntact")]
        public bool IsIntact { get; internal set; }
    }
}
