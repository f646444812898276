/*
 * Newtonsoft.Json shape of a drug module's listing record: identity, release and status fields,
 * package and icon addresses, classification, tags, keywords and dependencies. NewModuleDrugData
 * wraps it. It passes the package and icon addresses through the service's CDN translation and
 * turns each dependency item into a NewModuleDependency.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// Any key missing from the JSON leaves its property null. NewModuleDrugData turns an empty
    /// Name into Code and an empty package or icon address into an empty string. It builds
    /// Dependencies only when "dependent_info" was present.
    /// </summary>
    internal class NewModuleDrug
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; internal set; }
        /// <summary>
        /// 版本号
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; internal set; }
        /// <summary>
        /// 释放编号
        /// </summary>
        [JsonProperty(PropertyName = "release_num")]
        public string ReleaseNum { get; internal set; }
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; internal set; }

        /// <summary>
        /// 模块包
        /// </summary>
        [JsonProperty(PropertyName = "package_url")]
        public string PackageUrl { get; internal set; }

        /// <summary>
        /// 字符串标识
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; internal set; }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; internal set; }

        /// <summary>
        /// 资源类型
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Classificate { get; internal set; }
        /// <summary>
        /// 预览图
        /// </summary>
        [JsonProperty(PropertyName = "icon")]
        public string IconUrl { get; internal set; }
        /// <summary>
        /// 标签
        /// </summary>
        [JsonProperty(PropertyName = "tags")]
        public List<string> Tags { get; internal set; }
        /// <summary>
        /// 关键字
        /// </summary>
        [JsonProperty(PropertyName = "keywords")]
        public List<string> Keywords { get; internal set; }
        /// <summary>
        /// 依赖项
        /// </summary>
        [JsonProperty(PropertyName = "dependent_info")]
        public List<NewModuleDependencyItem> Dependencies { get; internal set; }


    }
}
