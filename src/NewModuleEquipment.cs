using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// ModuleManager 返回的Equipments节点
    /// </summary>
    public class NewModuleEquipment
    {
        /// <summary>
        /// 装备(设备)唯一标志
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; internal set; }

        /// <summary>
        /// 装备(设备)版本，3 Unit的版本号，字符串形式，目前是固定的"1"
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; internal set; }

        /// <summary>
        /// 装备(设备)版发布次数
        /// </summary>
        [JsonProperty(PropertyName = "release_num")]
        public string ReleaseNum { get; internal set; }

        /// <summary>
        /// 装备(设备)状态
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; internal set; }

        /// <summary>
        /// 包URL
        /// </summary>
        [JsonProperty(PropertyName = "package_url")]
        public string PackageUrl { get; internal set; }

        /// <summary>
        /// 装备(设备)编号，如ic555_multivibrator
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; internal set; }

        /// <summary>
        /// 装备(设备)名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; internal set; }

        /// <summary>
        /// 装备(设备)图标URL
        /// </summary>
        [JsonProperty(PropertyName = "icon")]
        public string IconUrl { get; internal set; }

        /// <summary>
        /// 装备(设备)分类标签列表
        /// </summary>
        [JsonProperty(PropertyName = "tags")]
        public List<string> Tags { get; internal set; }

        /// <summary>
        /// 搜索关键字列表
        /// </summary>
        [JsonProperty(PropertyName = "keywords")]
        public List<string> Keywords { get; internal set; }

        /// <summary>
        /// 依赖项列表
        /// </summary>
        [JsonProperty(PropertyName = "dependent_info")]
        public List<NewModuleDependencyItem> Dependencies { get; internal set; }

        /// <summary>
        /// 支持的平台 (pc / mobile / pad)
        /// </summary>
        [JsonProperty(PropertyName = "platforms_type")]
        public List<string> Platforms { get; internal set; }

        /// <summary>
        /// 自定义标签，供教师编辑自定义
        /// </summary>
        [JsonProperty(PropertyName = "customized_tags")]
        public List<string> CustomTags { get; internal set; }

    }


}
