/*
 * Holds the installation meta JSON, which Newtonsoft.Json maps onto members through their
 * JsonProperty names; the key "ReleaseNumber" fills ReleaseNum. NewModuleInstallationMetaData
 * reads only some of these values, and IsIntact is the only one it writes.
 */
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// 新模块的组件元数据（如装备，由3Unit定义具体数据结构）
    /// </summary>
    public class NewModuleInstallationMeta
    {
        /// <summary>
        /// 建模软件的版本号，如3Unit 1.3.2.1
        /// </summary>
        [JsonProperty(PropertyName = "ModelVersion")]
        public string ModelVersion { get; internal set; }

        /// <summary>
        /// 在线的全局唯一标志
        /// </summary>
	    [JsonProperty(PropertyName = "Id")]
        public string Id { get; internal set; }

        /// <summary>
        /// 唯一标志
        /// </summary>
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; internal set; }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; internal set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [JsonProperty(PropertyName = "Version")]
        public string Version { get; internal set; }

        /// <summary>
        /// 发布次数
        /// </summary>
        [JsonProperty(PropertyName = "ReleaseNumber")]
        public string ReleaseNum { get; internal set; }

        /// <summary>
        /// 最小的播放器版本
        /// </summary>
        [JsonProperty(PropertyName = "MinPlayerVersion")]
        public string MinPlayerVersion { get; internal set; }

        /// <summary>
        /// 最小的引擎版本
        /// </summary>
        [JsonProperty(PropertyName = "MinEngineVersion")]
        public string MinEngineVersion { get; internal set; }

        /// <summary>
        /// 修改说明
        /// </summary>
        [JsonProperty(PropertyName = "ChangeContent")]
        public string ChangeContent { get; internal set; }

        /// <summary>
        /// 资源类型
        /// </summary>
        [JsonProperty(PropertyName = "ResourceType")]
        public string ResourceType { get; internal set; }

        /// <summary>
        /// Returned as-is by NewModuleInstallationMetaData.Tags; it is null when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "Tags")]
        public List<string> Tags { get; internal set; }

        /// <summary>
        /// Returned as-is by NewModuleInstallationMetaData.Keywords; it is null when the key is
        /// absent.
        /// </summary>
        [JsonProperty(PropertyName = "Keywords")]
        public List<string> Keywords { get; internal set; }

        [JsonProperty(PropertyName = "Format")]
        public string Format { get; internal set; }

        /// <summary>
        /// Nested preview data; NewModuleInstallationMetaData does not read it.
        /// </summary>
        [JsonProperty(PropertyName = "Preview")]
        public NewModulePreview Preview { get; internal set; }

        [JsonProperty(PropertyName = "NdrUuid")]
        public string NdrUuid { get; internal set; }

        /// <summary>
        /// A public field rather than a property, so any caller can replace it. Newtonsoft fills
        /// fields marked with JsonProperty in the same way as properties.
        /// </summary>
        [JsonProperty(PropertyName = "Dependencies")]
        public List<NewMetaDependencyItem> Dependencies;

        /// <summary>
        /// Written by NewModuleInstallationMetaData's internal setter; that wrapper's getter
        /// ignores this value in Local mode.
        /// </summary>
        [JsonProperty(PropertyName ="IsIntact")]
        public bool IsIntact { get; internal set; }

    }
}
