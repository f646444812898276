/*
 * Receives the resource meta JSON through Newtonsoft.Json. The key "Type" fills ConcreteType and
 * "ReleaseNumber" fills ReleaseNum.
 */
namespace VLabPlatform
{
    /// <summary>
    /// Each member is mapped by an explicit JsonProperty name, and the internal setters can be
    /// filled during deserialization because of that attribute.
    /// </summary>
    public class NewModuleResourceMeta
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public string Id { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ModelVersion")]
        public string ModelVersion { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Code")]
        public string Code { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Version")]
        public string Version { get; internal set; }

        /// <summary>
        /// Passed through unchanged by NewModuleResourceMetaData.Platform.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Platform")]
        public string Platform { get; internal set; }

        /// <summary>
        /// 资源的具体类型（由3Unit定义，如Electronic）
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Type")]
        public string ConcreteType { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ReleaseNumber")]
        public string ReleaseNum { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ChangeContent")]
        public string ChangeContent { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ResourceType")]
        public string ResourceType { get; internal set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Format")]
        public string Format { get; internal set; }

        /// <summary>
        /// The initializer supplies 5 when the JSON has no Quality key; any explicit value,
        /// including 0, replaces it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Quality")]
        public int Quality = 5;

        [Newtonsoft.Json.JsonProperty(PropertyName = "NdrUuid")]
        public string NdrUuid { get; internal set; }

        /// <summary>
        /// Written by NewModuleResourceMetaData's internal setter; its getter ignores this value in
        /// Local mode.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName ="IsIntact")]
        public bool IsIntact { get; internal set; }

    }
}
