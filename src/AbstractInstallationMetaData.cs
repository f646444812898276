/*
 * Declares the local metadata of an installation module, adding tags and search keywords.
 * ModuleInstallationData reads and caches it.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public abstract class AbstractInstallationMetaData : AbstractModuleMetaData
    {
        public abstract List<string> Tags { get; }//所属国家
        public abstract List<string> Keywords { get; }//搜索关键字

        #region init

        internal AbstractInstallationMetaData(IVLabPlatContext context) : base(context)
        {
        }

        #endregion

    }
}
