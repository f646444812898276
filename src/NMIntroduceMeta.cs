/*
 * Internal record filled by Newtonsoft using the keys in its JsonProperty attributes: id, name,
 * formulaName (held as Formula), typeId and content.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;


namespace VLabPlatform
{
    class NMIntroduceMeta
    {
        [JsonProperty("id")]
        public int Id { get; internal set; }
        [JsonProperty("name")]
        public string Name { get; internal set; }
        [JsonProperty("formulaName")]
        public string Formula { get; internal set; }
        [JsonProperty("typeId")]
        public int TypeId { get; internal set; }
        [JsonProperty("content")]
        public string Content { get; internal set; }
    }
}
