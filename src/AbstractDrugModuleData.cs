/*
 * Describes a drug module as listed by the platform, and declares how its local metadata and
 * description files are read. ModuleDrugData calls these Read methods and caches what they return.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public abstract class AbstractDrugModuleData : AbstractModuleData
    {
        #region public property
        public abstract string IconUrl { get; }
        public abstract string DrugType { get; }
        public abstract List<string> Tags { get; }
        public abstract List<string> Keywords { get; }//药剂关键字
        public abstract List<AbstractDependency> Dependencies { get; }

        [System.Obsolete]
        public DrugData LocalDrugData { get; set; }
        /// <summary>
        /// Plain settable slots with no logic here. LocalDrugCfg is the non-obsolete counterpart of
        /// LocalDrugData.
        /// </summary>
        public AbstractDrugCfg LocalDrugCfg { get; set; }
        #endregion

        #region init

        internal AbstractDrugModuleData(IVLabPlatContext context) : base(context)
        {
        }

        #endregion

        #region private method
        internal abstract AbstractDrugMetaData ReadMetaData();
#pragma warning disable CS0618 // IntroduceMetaData 器材反馈该数据文件已经废弃
        internal abstract List<IntroduceMetaData> ReadIntroduceMetaData();
        internal abstract List<IllustrationMetaData> ReadIllustrationMetaData();
#pragma warning restore CS0618
        #endregion 
    }
}
