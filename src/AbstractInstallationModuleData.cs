/*
 * Describes an installation module as listed by the platform. ModuleInstallationData calls
 * ReadMetaData lazily to get its local metadata.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public abstract class AbstractInstallationModuleData : AbstractModuleData
    {
        #region public property
        public abstract string IconUrl { get; }
        public abstract List<string> Tags { get; }
        public abstract List<string> KeyWords { get; }//以'；'分隔
        #endregion

        #region init

        internal AbstractInstallationModuleData(IVLabPlatContext context) : base(context)
        {
        }

        #endregion

        #region private method

        /// <summary>
        /// ModuleInstallationData treats a null result as no local copy and then reports
        /// LocalVersion as 0.0.0.0.
        /// </summary>
        internal abstract AbstractInstallationMetaData ReadMetaData();

        #endregion 
    }

}
