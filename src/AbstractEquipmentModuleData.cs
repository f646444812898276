/*
 * Describes an equipment module as listed by the platform, and declares readers for its metadata,
 * menu and description files. ModuleEquipmentData calls these readers lazily and caches the
 * results until they are marked dirty.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public abstract class AbstractEquipmentModuleData : AbstractModuleData
    {
        #region public property
        public abstract string IconUrl { get; }
        public abstract List<AbstractDependency> Dependencies { get; }
        public abstract List<string> Platforms { get; }
        public abstract List<string> CustomTags { get; }
        public abstract bool IsClassificate(string classificate);
        public abstract AbstractDependency DependentResource { get; }
        public abstract List<string> Tags { get; }
        #endregion

        #region init

        internal AbstractEquipmentModuleData(IVLabPlatContext context) : base(context)
        {
        }

        #endregion

        /// <summary>
        /// Each Read method runs again whenever the matching cache in ModuleEquipmentData is null
        /// or dirty, so it can run many times per instance.
        /// </summary>
        internal abstract AbstractEquipmentMetaData ReadMetaData();
        internal abstract AbstractEquipmentMenuData ReadMenuData();
#pragma warning disable CS0618 // IntroduceMetaData 器材反馈该数据文件已经废弃(旧管理平台器材依然沿用)
        internal abstract List<IntroduceMetaData> ReadIntroduceMetaData();
        internal abstract List<IllustrationMetaData> ReadIllustrationMetaData();
#pragma warning restore CS0618
    }
}
