using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// ModuleManager 返回的Resources节点
    /// </summary>
    public class NewModuleResource
    {
        /// <summary>
        /// 资源唯一标志
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; internal set; }

        /// <summary>
        /// 资源版本，3 Unit的版本号，字符串形式，目前是固定的"1"
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; internal set; }

        /// <summary>
        /// 资源版发布次数
        /// </summary>
        [JsonProperty(PropertyName = "release_num")]
        public string ReleaseNum { get; internal set; }

        /// <summary>
        /// 资源状态
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; internal set; }

        /// <summary>
        /// 包URL
        /// </summary>
        [JsonProperty(PropertyName = "package_url")]
        public string PackageUrl { get; internal set; }

        /// <summary>
        /// 资源编号，如ic555_multivibrator
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; internal set; }

        /// <summary>
        /// 资源名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; internal set; }

        /// <summary>
        /// 资源类型
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string ConcreteType { get; internal set; }

        /// <summary>
        /// 资源图标URL
        /// </summary>
        [JsonProperty(PropertyName = "icon")]
        public string IconUrl { get; internal set; }

        /// <summary>
        /// 资源质量，5分满分
        /// </summary>
        [JsonProperty(PropertyName = "quality")]
        public int Quality { get; internal set; }
        
    }
}
