/*
 * Maps the JSON keys of an equipment's resource menu file onto properties. The setters are
 * internal, so Json.NET fills them through the attributes while other assemblies see them as
 * read-only. CanSwitchIntro defaults to true when its key is absent.
 */
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class OldModuleEquipmentMenu
    {
        [JsonProperty(PropertyName = "LabObjectType")]
        public int EquipTypeId { get; internal set; }

        [JsonProperty(PropertyName = "ObjName")]
        public string EquipName { get; internal set; }

        [JsonProperty(PropertyName = "CanDelete")]
        public bool CanDelete { get; internal set; }

        [JsonProperty(PropertyName = "CanSwitchIntro")]
        public bool CanSwitchIntro { get; internal set; } = true;

        [JsonProperty(PropertyName = "State")]
        public int State { get; internal set; }

        [JsonProperty(PropertyName = "LuaAgent")]
        public string LuaAgent { get; internal set; }

        [JsonProperty(PropertyName = "NumberName")]
        public string NumberName { get; internal set; }
    }
}
