namespace VLabPlatform
{
    /// <summary>
    /// 装置模块数据
    /// </summary>
    public class ModuleInstallationData
    {
        private AbstractInstallationModuleData moduleData;
        private AbstractInstallationMetaData metaData;

        /// <summary>
        /// Obsolete alias that reads and writes IsMetaDirty directly.
        /// </summary>
        [System.Obsolete("Use IsMetaDirty instead.")]
        public bool IsMetaUpdated
        {
            get
            {
                return IsMetaDirty;
            }
            set
            {
                IsMetaDirty = value;
            }
        }

        /// <summary>
        /// Plain flag: setting it to true makes MetaData reload on the next access, and MetaData
        /// sets it back to false after reading.
        /// </summary>
        public bool IsMetaDirty
        {
            get;
            set;
        }

        /// <summary>
        /// 获取模块数据
        /// </summary>
        public AbstractInstallationModuleData ModuleData
        {
            get
            {
                return moduleData;
            }
            internal set
            {
                moduleData = value;
            }
        }

        /// <summary>
        /// 获取装置的数据
        /// </summary>
        public AbstractInstallationMetaData MetaData
        {
            get
            {
                // A null result is not kept, so the read repeats on each access until metadata
                // exists.
                if (metaData == null || IsMetaDirty)
                {
                    metaData = ModuleData.ReadMetaData();
                    IsMetaDirty = false;
                }
                return metaData;
            }
        }

        public string Code
        {
            get
            {
                return ModuleData.Code;
            }
        }

        /// <summary>
        /// 获取模块数据的名字
        /// </summary>
        public string Name
        {
            get
            {
                // Always the listed name; no translation is applied here.
                return ModuleData.Name;
            }
        }

        /// <summary>
        /// 获取网络上的版本
        /// </summary>
        public string OnlineVersion
        {
            get
            {
                return ModuleData.Version;
            }
        }

        /// <summary>
        /// 获取本地数据的版本
        /// </summary>
        public string LocalVersion
        {
            get
            {
                if (MetaData != null)
                {
                    return MetaData.Version;
                }
                return "0.0.0.0";
            }
        }

        /// <summary>
        /// 获取网络上数据的发布号
        /// </summary>
        public string OnLineReleaseNum
        {
            get
            {
                return ModuleData.ReleaseNum;
            }
        }

        /// <summary>
        /// 获取本地数据的发布号
        /// </summary>
        public string LocalReleaseNum
        {
            get
            {
                if (MetaData != null)
                {
                    return MetaData.ReleaseNum;
                }
                return string.Empty;
            }
        }

        public ModuleInstallationData(AbstractInstallationModuleData moduleData)
        {
            this.moduleData = moduleData;
        }

        public bool IsIntact
        {
            get
            {
                return (MetaData != null) && MetaData.IsIntact;
            }
            set
            {
                // Rewrites the metadata file only when metadata exists and the value changes.
                if (MetaData == null || MetaData.IsIntact == value)
                    return;
                MetaData.IsIntact = value;
                MetaData.WriteMetaToFile();
            }
        }

        [System.Obsolete("Use IsIntact instead.")]
        public void MarkMetaIntact()
        {
            // Equivalent to setting IsIntact to true.
            IsIntact = true;
        }
    }
}
