/*
 * Gives fixed answers for configs, installations and resources, with no data source behind them.
 * The look-ups that take a list of codes or a class name tell missing input apart from a miss: a
 * null or empty list, or a null or empty class name, gives null, while any other input gives an
 * empty list. Each list-returning call builds a new list, so a caller that adds to one result does
 * not change later results.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    /// <summary>
    /// The Module101 platform has no configs, installations or resources: the collections are
    /// always empty and the by-code look-ups always miss.
    /// </summary>
    internal partial class OldLabDataManager
    {
        #region 配置
        public ICollection<ModuleConfigData> GetAllConfigs()
        {
            return new List<ModuleConfigData>();
        }

        public ICollection<ModuleConfigData> GetConfigsByCodes(ICollection<string> configCodes)
        {
            // Null marks missing input, so callers must check for null as well as for an empty
            // list: for example, an empty code list gives null, while ["A"] gives an empty list.
            if (configCodes == null || configCodes.Count < 1)
            {
                return null;
            }
            return new List<ModuleConfigData>();
        }

        public ModuleConfigData GetConfigByCode(string configCode)
        {
            return null;
        }
        #endregion

        #region 装置
        public ICollection<ModuleInstallationData> GetAllInstallations()
        {
            return new List<ModuleInstallationData>();
        }

        public ICollection<ModuleInstallationData> GetClassifiedInstallations(string classificate)
        {
            // As with code lists, a null or empty class name gives null, while any other name
            // gives an empty list.
            if (string.IsNullOrEmpty(classificate))
            {
                return null;
            }
            return new List<ModuleInstallationData>();
        }

        public ICollection<ModuleInstallationData> GetInstallationsByCodes(ICollection<string> installCodes)
        {
            if (installCodes == null || installCodes.Count < 1)
            {
                return null;
            }
            return new List<ModuleInstallationData>();
        }

        public ModuleInstallationData GetInstallationByCode(string installCode)
        {
            return null;
        }
        #endregion

        #region 资源
        public ICollection<ModuleResourceData> GetAllResources()
        {
            return new List<ModuleResourceData>();
        }

        /// <summary>
        /// Same rule as for installations: an empty class name gives null, and any other name gives
        /// an empty list.
        /// </summary>
        public ICollection<ModuleResourceData> GetClassifiedResources(string classificate)
        {
            if (string.IsNullOrEmpty(classificate))
            {
                return null;
            }
            return new List<ModuleResourceData>();
        }

        public ICollection<ModuleResourceData> GetResourcesByCodes(ICollection<string> resCodes)
        {
            // A null or empty code list gives null, while a non-empty list gives an empty list.
            if (resCodes == null || resCodes.Count < 1)
            {
                return null;
            }
            return new List<ModuleResourceData>();
        }

        public ModuleResourceData GetResourceByCode(string resCode)
        {
            return null;
        }
        #endregion
    }
}
