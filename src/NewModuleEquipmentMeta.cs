/*
 * Receives the equipment meta JSON through Newtonsoft.Json, which can fill the internal setters
 * because each member carries a JsonProperty attribute. Several keys differ from the property
 * names: "OldId" fills TypeId, "LabObjName" fills Name, "ReleaseNumber" fills ReleaseNum and
 * "Standalone" fills Platform. Keys absent from the file leave default values: null for strings,
 * lists and Preview, false for the flags and 0 for TypeId.
 */
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// 新模块的组件元数据（如装备，由3Unit定义具体数据结构）
    /// </summary>
    public class NewModuleEquipmentMeta
    {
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
        /// cFS 的旧Id
        /// </summary>
        [JsonProperty(PropertyName = "OldId")]
        public int TypeId { get; internal set; }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty(PropertyName = "LabObjName")]
        public string Name { get; internal set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [JsonProperty(PropertyName = "Version")]
        public string Version { get; internal set; }

        /// <summary>
        /// 建模软件的版本号，如3Unit 1.3.2.1
        /// </summary>
        [JsonProperty(PropertyName = "ModelVersion")]
        public string ModelVersion { get; internal set; }

        /// <summary>
        /// 隐藏标志
        /// </summary>
        [JsonProperty(PropertyName = "IsHidden")]
        public bool IsHidden { get; internal set; }

        /// <summary>
        /// 从状态标志
        /// </summary>
        [JsonProperty(PropertyName = "IsSlave")]
        public bool IsSlave { get; internal set; }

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
        /// 资源类型
        /// </summary>
        [JsonProperty(PropertyName = "ResourceType")]
        public string ResourceType { get; internal set; }

        /// <summary>
        /// 支持的平台
        /// </summary>
        [JsonProperty(PropertyName = "Standalone")]
        public string Platform { get; internal set; }

        /// <summary>
        /// Returned as the same list instance by NewModuleEquipmentMetaData.Tags; it is null when
        /// the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "Tags")]
        public List<string> Tags { get; internal set; }

        /// <summary>
        /// Keyword list; NewModuleEquipmentMetaData does not read it.
        /// </summary>
        [JsonProperty(PropertyName = "Keywords")]
        public List<string> Keywords { get; internal set; }

        [JsonProperty(PropertyName = "Format")]
        public string Format { get; internal set; }

        /// <summary>
        /// NewModuleEquipmentMetaData uses its Icon to build PreviewIcon and uses a default icon
        /// path when this object or its Icon is missing.
        /// </summary>
        [JsonProperty(PropertyName = "Preview")]
        public NewModulePreview Preview { get; internal set; }

        /// <summary>
        ///修改说明
        /// </summary>
        [JsonProperty(PropertyName = "ChangeContent")]
        public string ChangeContent { get; internal set; }

        /// <summary>
        /// 依赖项列表
        /// </summary>
        [JsonProperty(PropertyName = "Dependencies")]
        public List<NewMetaDependencyItem> Dependencies { get; internal set; }

        /// <summary>
        /// 客户端中使用的代理名称
        /// </summary>
        [JsonProperty(PropertyName = "LuaAgent")]
        public string LuaAgent { get; internal set; }

        /// <summary>
        /// 数字名称
        /// </summary>
        [JsonProperty(PropertyName = "NumberName")]
        public string NumberName { get; internal set; }

        /// <summary>
        /// The metadata wrappers return this flag only outside Local mode, and they write it
        /// through their internal setters.
        /// </summary>
        [JsonProperty(PropertyName ="IsIntact")]
        public bool IsIntact { get; internal set; }
    }
}
