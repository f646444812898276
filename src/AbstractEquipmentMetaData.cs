/*
 * Declares the local metadata of an equipment module: asset paths, tags, dependencies and
 * sub-equipment entries. ModuleEquipmentData obtains it through ReadMetaData and caches it.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public abstract class AbstractEquipmentMetaData : AbstractModuleMetaData
    {

        public abstract string PreviewIcon { get; }
        public abstract string LuaAgent { get; }// 获取数据的处理代理文件
        public abstract string NumberName { get; }
        public abstract string ResourceType { get; }// 资源类型
        public abstract bool IsSlave { get; } // 是否为从器材
        public abstract bool IsHidden { get; }
        public abstract int TypeID { get; } // 新增
        public abstract List<string> Tags { get; } // 最新添加的 Tag;
        public abstract List<AbstractDependency> Dependencies { get; } // 器材依赖的东西
        public abstract AbstractDependency DependentResource { get; } // 依赖的实验室

        /// <summary>
        /// Each SubEquipData entry pairs a numeric type ID with a resource name for one combined
        /// sub-item.
        /// </summary>
        public abstract ICollection<SubEquipData> CombineEquips { get; }//新增 时序图识别文件单一模块中的多料仓器材
        public abstract string MenuJsonPath { get; }
        public abstract string BundlePath { get; }
        public abstract string PrefabPath { get; }

        internal AbstractEquipmentMetaData(IVLabPlatContext context) : base(context)
        {
        }
    }

    /// <summary>
    /// Plain mutable holder with public fields and no validation.
    /// </summary>
    public class SubEquipData
    {
        public uint TypeID;
        public string ResName;
    }
}
