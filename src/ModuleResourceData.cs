namespace VLabPlatform
{
    /// <summary>
    /// 资源模块数据
    /// </summary>
    public class ModuleResourceData
    {
        private AbstractResourceModuleData moduleData;
        private AbstractResourceMetaData metaData;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="moduleData">模块数据</param>
        public ModuleResourceData(AbstractResourceModuleData moduleData)
        {
            this.moduleData = moduleData;
        }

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
        /// Setting it to true forces a reload on the next MetaData read, and that getter sets it
        /// back to false.
        /// </summary>
        public bool IsMetaDirty
        {
            get;
            set;
        }

        /// <summary>
        /// 获取模块数据
        /// </summary>
        /// <value>模块数据</value>
        public AbstractResourceModuleData ModuleData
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

        public AbstractResourceMetaData MetaData
        {
            get
            {
                // A null read is not cached, so each access retries until metadata exists.
                if (metaData == null || IsMetaDirty)
                {
                    metaData = ModuleData.ReadMetaData();
                    IsMetaDirty = false;
                }
                return metaData;
            }
        }

        /// <summary>
        /// 获取数据包之前的状态（本地，网络，更新）
        /// </summary>
        public ModulePackageState PackageStatus
        {
            get
            {
                // Uses the listed version as the target, so an older local copy reports Update.
                return CheckPackageStatus (OnlineVersion);
            }
        }

        /// <summary>
        /// 检查数据的状态
        /// </summary>
        /// <returns>数据状态</returns>
        public ModulePackageState CheckPackageStatus (string dependentVersion)
        {
            // The first match wins. No local metadata gives Online. A needed language package or
            // an older local version gives Update. Otherwise the result is Local; dependencies are
            // not checked for resources.
            if (MetaData == null) 
			{
                LogUtility.LogInfo("[ModuleResourceData] CheckPackageStatus log: The Resource {0} does not exist local file.", Code);
				return ModulePackageState.Online;
			}
            
            if (IsNeedDownLanguagePkg)
			{
                LogUtility.LogInfo("[ModuleResourceData] CheckPackageStatus log: The Resource {0} need down language pkg {0} {1} {2}.", Code, LocalVersion, ModuleData.context.Config.LanguageCode);
				return ModulePackageState.Update;
			}
			// The local version is passed first, and the log below reads a true result as "local
			// lower than the target".
			if (VersionHelper.CheckVersion(this.LocalVersion, dependentVersion))
			{
                LogUtility.LogInfo("[ModuleResourceData] CheckPackageStatus log: The Resource {0} LocalVersion {1} lower than dependentVersion {2}", Code, LocalVersion, dependentVersion);
				return ModulePackageState.Update;
			}
			
			return ModulePackageState.Local;
        }

        /// <summary>
        /// 获取模块数据的名字
        /// </summary>
        public string Name
        {
            get
            {
                return ModuleData.Name;
            }
        }

        /// <summary>
        /// 获取模块数据的身份码
        /// </summary>
        public string Code
        {
            get
            {
                return ModuleData.Code;
            }
        }

        /// <summary>
        /// 获取网络上数据的版本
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
                // Default version when nothing is installed locally.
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

		/// <summary>
		/// 获取网络上数据的质量
		/// </summary>
		public int OnLineQuality
		{
			get
			{
				return ModuleData.Quality;
			}
		}

		/// <summary>
		/// 获取本地数据的质量
		/// </summary>
		public int LocalQuality
		{
			get
			{
				if (MetaData != null)
				{
					return MetaData.Quality;
				}
				// Zero when there is no local copy.
				return 0;
			}
		}

        /// <summary>
        /// 判断是否需要下载语言包
        /// </summary>
        public bool IsNeedDownLanguagePkg
        {
            get
            {
                if (MetaData == null) return false;
                return MetaData.IsNeedDownLanguagePkg(ModuleData.context.Config.LanguageCode);
            }
        }

		public bool IsIntact
		{
			get
			{
				return (MetaData != null) && MetaData.IsIntact;
			}
			set
			{
				// Rewrites the metadata file only when metadata exists and the value actually
				// changes.
				if (MetaData == null || MetaData.IsIntact == value)
					return;
				MetaData.IsIntact = value;
				MetaData.WriteMetaToFile();
			}
		}

        [System.Obsolete("Use IsIntact instead.")]
		public void MarkMetaIntact()
		{
			// Same as setting IsIntact to true, including the write to file.
			IsIntact = true;
		}
    }
}
