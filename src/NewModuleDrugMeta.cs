/*
 * Newtonsoft.Json shape of a drug module's meta file. NewModuleDrugData.ReadModuleMetaData
 * deserializes it from disk, while the local read paths build one in memory with a fixed version
 * and resource type. NewModuleDrugMetaData then forwards most members and wraps Dependencies as
 * NewModuleDependency items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// ModelVersion here is only reported back through NewModuleDrugMetaData; the config format is
    /// chosen from the ModelVersion inside the data file instead. Preview.Icon, when set, replaces
    /// the default preview path.
    /// </summary>
    internal class NewModuleDrugMeta
    {
        /// <summary>
        /// 模组的唯一编码
        /// </summary>
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; internal set; }

        /// <summary>
        /// 模组的依赖
        /// </summary>
        [JsonProperty(PropertyName = "Dependencies")]
        public List<NewModuleDependencyItem> Dependencies { get; internal set; }

        /// <summary>
        /// 音视频格式
        /// </summary>
        [JsonProperty(PropertyName = "Format")]
        public string Format { get; internal set; }

        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public string Id { get; internal set; }

        /// <summary>
        /// 支持的最低引擎版本
        /// </summary>
        [JsonProperty(PropertyName = "MinEngineVersion")]
        public string MinEngineVersion { get; internal set; }

        /// <summary>
        /// 支持的最低播放器版本
        /// </summary>
        [JsonProperty(PropertyName = "MinPlayerVersion")]
        public string MinPlayerVersion { get; internal set; }

        /// <summary>
        /// 格式模版版本
        /// </summary>
        [JsonProperty(PropertyName = "ModelVersion")]
        public string ModelVersion { get; internal set; }
        /// <summary>
        /// 可阅读的名称
        /// </summary>
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; internal set; }

        /// <summary>
        /// 预览资源
        /// </summary>
        [JsonProperty(PropertyName = "Preview")]
        public NewModulePreview Preview { get; internal set; }

        /// <summary>
        /// 模版的版本
        /// </summary>
        [JsonProperty(PropertyName = "ReleaseNumber")]
        public string ReleaseNumber { get; internal set; }

        /// <summary>
        /// 资源类型
        /// </summary>
        [JsonProperty(PropertyName = "ResourceType")]
        public string ResourceType { get; internal set; }

        /// <summary>
        /// 模组的标签
        /// </summary>
        [JsonProperty(PropertyName = "Tags")]
        public List<string> Tags { get; internal set; }

        /// <summary>
        /// 版本
        /// </summary>
        [JsonProperty(PropertyName = "Version")]
        public string Version { get; internal set; }

       /// <summary>
       /// Written by the internal setter of NewModuleDrugMetaData.IsIntact, but ignored on read in
       /// Local run mode, where IsIntact reports true. Defaults to false when the key is absent.
       /// </summary>
       [JsonProperty(PropertyName = "IsIntact")]
        public bool IsIntact { get; internal set; }
    }
}
