/*
 * Declares the abstract server record of a component: its type, dependencies and platforms.
 * Subclasses implement ReadMetaData, which ModuleComponentData calls to fill and refresh its
 * cached MetaData.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public abstract class AbstractComponentModuleData : AbstractModuleData
    {
        /*资源类型*/
        public abstract string Type { get; }
        public abstract List<AbstractDependency> Dependencies { get; }
        public abstract List<string> Platforms { get; }

        [System.Obsolete("老旧版本的本地模式已经废弃")] 
        public List<string> LocalTags { get; set; }

        internal AbstractComponentModuleData(IVLabPlatContext context) : base(context)
        {
        }
        
        internal abstract AbstractComponentMetaData ReadMetaData();
    }
}
