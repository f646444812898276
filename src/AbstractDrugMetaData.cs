/*
 * Declares the local metadata a drug module exposes: icon, version limits, dependencies, tags and
 * its drug configuration. Subclasses supply every value.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public abstract class AbstractDrugMetaData : AbstractModuleMetaData
    {
        #region public property
        public abstract string PreviewIcon { get; }
        public abstract string Format { get; }
        public abstract string ResourceType { get; }
        public abstract string MinEngineVersion { get; }
        public abstract string MinPlayerVersion { get; }
        public abstract string DrugInfo { get; }
        public abstract List<AbstractDependency> Dependencies { get; }
        public abstract AbstractDependency DependentEquipment { get; }
        [System.Obsolete]
        public abstract DrugData DrugIngredient { get; }//药剂成分
        /// <summary>
        /// DrugCfg is the current form of the ingredient data, and DrugIngredient is the obsolete
        /// DrugData form.
        /// </summary>
        public abstract AbstractDrugCfg DrugCfg { get; }//药剂成分
        public abstract List<string> Tags { get; }
        #endregion

        #region init

        /// <summary>
        /// Internal, so only types in this assembly can derive.
        /// </summary>
        internal AbstractDrugMetaData(IVLabPlatContext context) : base(context)
        {
        }

        #endregion

    }
}
