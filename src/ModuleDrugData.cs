/*
 * Wraps a listed drug module and loads its local files on demand. MetaData, Introduces and
 * Illustrations each read through the module data once and keep the result until their own dirty
 * flag is set. LanguagePkgData is fetched from the context's data manager on first use. Name,
 * versions, release numbers and package status compare the local metadata with the listed module
 * data, and use the listed values or Online when no local metadata exists. Setting IsMetaDirty
 * flags every cache, including the language package, for reload on the next read.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    /// <summary>
    /// 药物模块数据
    /// </summary>
    /// <remarks>
    /// 药物模块数据接口
    /// </remarks>
	public class ModuleDrugData
	{
        /// <summary>
        /// There is one flag per cache, and each getter clears only its own flag after reloading,
        /// so the caches refresh independently.
        /// </summary>
        private bool isMetaDirty = false;
        private bool isIntroduceMetaDirty = false;
        private bool isIllustrationMetaDirty = false;

        private List<IntroduceMetaData> introduces = null;
        private List<IllustrationMetaData> illustrations = null;

        /// <summary>
        /// Filled lazily by LanguagePkgData. If the data manager returns null it stays null, and
        /// the lookup is retried on each read.
        /// </summary>
        private ModuleLanguagePkgData languagePkgData = null;

        #region  方法

        /// <summary>
        /// 设置数据
        /// </summary>
        [System.Obsolete("Use IsMetaDirty instead.")]
        public void SetMetaDirty()
        {
            // Goes through the IsMetaDirty setter, so all caches and the language package are
            // flagged.
            IsMetaDirty = true;
        }

        #endregion

        #region public

        /// <summary>
		/// 查看数据是否为最新
		/// </summary>
		/// <value>
        /// 更新返回false，否则返回true
        /// </value>
		public bool IsMetaDirty
		{
            // Reading this getter also reads LanguagePkgData, which may ask the data manager for a
            // package as a side effect.
            get
            {
                return isMetaDirty || isIntroduceMetaDirty || isIllustrationMetaDirty
                   || (LanguagePkgData != null && LanguagePkgData.IsMetaDirty);
            }
            // The assigned value is ignored: any assignment flags every cache for reload. A flag
            // goes back to false only when the matching getter reloads.
            set
            {
                isMetaDirty = true;
                isIntroduceMetaDirty = true;
                isIllustrationMetaDirty = true;
                if (LanguagePkgData != null)
                {
                    LanguagePkgData.IsMetaDirty = true;
                }
            }
		}

        #endregion

        #region property
        /// <summary>
		/// 创建药物模块数据的构造函数
		/// </summary>
		/// <param name="moduleData">模块数据</param>
        public ModuleDrugData(AbstractDrugModuleData moduleData)
        {
            this.ModuleData = moduleData;
        }

        /// <summary>
        /// 获取模块数据
        /// </summary>
        /// <value>模块数据</value>
        public AbstractDrugModuleData ModuleData { get; internal set; }

        /// <value>
        /// 药物数据
        /// </value>
        /// <remarks>
        /// 调用模块数据的获取药物数据
        /// </remarks>
		private AbstractDrugMetaData metaData = null;
		public AbstractDrugMetaData MetaData
		{
			get
			{
				// A null from ReadMetaData is not kept, so every later access reads again until
				// metadata exists. Clearing the flag after the read gives one reload per dirty
				// mark.
				if (metaData == null || isMetaDirty)
				{
					metaData = ModuleData.ReadMetaData();
                    isMetaDirty = false;
				}
				return metaData;
			}
		}

        [System.Obsolete("器材反馈该数据文件已经废弃")]
        public List<IntroduceMetaData> Introduces
        {
            get
            {
                // Same reload rule as MetaData, under its own flag.
                if (introduces == null || isIntroduceMetaDirty)
				{
                    introduces = ModuleData.ReadIntroduceMetaData();
                    isIntroduceMetaDirty = false;
				}
                return introduces;

            }
        }

        [System.Obsolete("器材反馈该数据文件已经废弃")]
        public List<IllustrationMetaData> Illustrations
        {
            get
            {
                if (illustrations == null || isIllustrationMetaDirty)
                {
                    illustrations = ModuleData.ReadIllustrationMetaData();
                    isIllustrationMetaDirty = false;
                }
                return illustrations;
            }
        }

        /// <summary>
        /// 获取本地语言包
        /// </summary>
        /// <value>本地语言包</value>
        /// <remarks>
        /// 调用 NewLabDataManager 的 AddLocalLanguagePkgData 方法
        /// </remarks>
		public ModuleLanguagePkgData LanguagePkgData
		{
			get
			{
				// A lookup happens only while the field is null. A package, once found, is kept
				// until the internal setter replaces it.
				if (languagePkgData == null)
				{
					ILabDataManager dataManager = ModuleData.context.DataManager;
					// NewLabDataManager and OfflineDataMgr are asked through
					// AddLocalLanguagePkgData, passing this item and its Code. Any other manager
					// is asked through GetLanguagePkg with the Code alone.
					if (dataManager is NewLabDataManager)
					{
						languagePkgData = (dataManager as NewLabDataManager).AddLocalLanguagePkgData(this, this.Code);
					}
                    else if (dataManager is OfflineDataMgr)
                    {
                        languagePkgData = (dataManager as OfflineDataMgr).AddLocalLanguagePkgData(this, this.Code);
                    }
					else
					{
						languagePkgData = dataManager.GetLanguagePkg(this.Code);
					}
				}
				return languagePkgData;
			}
            internal set
            {
                languagePkgData = value;
                // A new (or dropped) package, e.g. after a language switch, renames the item.
                localName = null;
            }
		}

        /// <summary>
        /// 获取数据包的状态
        /// </summary>
        /// <value>数据包的状态</value>
        /// <remarks>
        /// 此状态可以为本地，在线，更新
        /// </remarks>
		public ModulePackageState PackageStatus
		{
			get
			{
				// Compares against OnlineVersion, so a local copy older than the listed version
				// reports Update.
				return CheckPackageStatus (OnlineVersion);
			}
		}

        /// <summary>
        /// 检查版本号
        /// </summary>
        /// <value>检查版本号处理后返回的状态</value>
        /// <remarks>
        /// 如果没有打包数据，返回在线状态，如果药物数据的语言包小于数据包的语言包或者小于依赖版本返回更新状态，
        /// 否则调用新模块打包状态的检查依赖状态
        /// </remarks> 
        /// <param name="dependentVersion">依赖版本</param>
        public ModulePackageState CheckPackageStatus (string dependentVersion)
        {
            // The checks run in a fixed order and the first match wins. No local metadata gives
            // Online. A needed language package, or a local version that CheckVersion reports as
            // behind, gives Update. Only after that do the dependencies decide.
            if (MetaData == null) 
			{
                LogUtility.LogInfo("[ModuleDrugData] CheckPackageStatus log: The Drug {0} does not exist local file.", Code);
				return ModulePackageState.Online;
            }
            
            // Reached only with metadata present, so this is the metadata's answer for the
            // configured language code.
            if (IsNeedDownLanguagePkg)
			{
                LogUtility.LogInfo("[ModuleDrugData] CheckPackageStatus log: The Resource {0} need down language pkg {0} {1} {2}.", Code, LocalVersion, ModuleData.context.Config.LanguageCode);
				return ModulePackageState.Update;
			}
			if (VersionHelper.CheckVersion(this.LocalVersion, dependentVersion))
            {
                LogUtility.LogInfo("[ModuleDrugData] CheckPackageStatus log: The Drug {0} LocalVersion {1} lower than dependentVersion {2}", Code, LocalVersion, dependentVersion);
				return ModulePackageState.Update;
			}  
            // The final state comes from the dependency list in the local metadata, not from the
            // listed Dependencies property.
            return NewModulePackageStatusHelper.CheckDependenciesStatus(this.ModuleData.context, this.MetaData.Dependencies);
		}

        /// <summary>
        /// Cached translated name. The LanguagePkgData setter clears it, and it is refreshed while
        /// the package is dirty.
        /// </summary>
        private string localName;
		/// <summary>
		/// 获取药物数据的名字
		/// </summary>
		/// <value>药物数据的名字</value>
        /// <remarks>
        /// 通过在线或者本地的语言包获取对应的数据的名字，如果没有本地数据，就直接返回网络模块数据的名字
        /// </remarks>
		public string Name
		{
			get
			{
				// Without local metadata or a language package, the listed module name is shown.
				if (MetaData == null || LanguagePkgData == null)
				{
					return ModuleData.Name;
				}

				// Translate goes through the package's MetaData getter, which reloads and clears
				// the package's dirty flag, so a dirty package causes one re-translation.
				if (string.IsNullOrEmpty(localName) || LanguagePkgData.IsMetaDirty)
				{
					localName = LanguagePkgData.Translate("ObjName");
					// Getting the key itself back means there is no translation. For example,
					// Translate("ObjName") returning "ObjName" falls back to MetaData.Name.
					if (localName == "ObjName")
					{
						localName = MetaData.Name;
					}
				}
				return localName;
			}
		}

        /// <summary>
        /// 获取数据身份号
        /// </summary>
        /// <value>数据身份号</value>
        /// <remarks>
        /// 调用模块数据的获取身份号
        /// </remarks>
        public string Code
        {
            get
            {
                return ModuleData.Code;
            }
        }

        /// <summary>
        /// 获取网络版本
        /// </summary>
        /// <value>网络版本</value>
        /// <remarks>
        /// 调用模块数据的获取版本号
        /// </remarks>
        public string OnlineVersion
        {
            get
            {
                return ModuleData.Version;
            }
        }

        /// <summary>
        /// 获取本地版本
        /// </summary>
        /// <value>本地版本</value>
        /// <remarks>
        /// 如果没有本地药物数据，直接返回0.0.0.0否则调用本地数据的获取版本号
        /// </remarks>
        public string LocalVersion
        {
            get
            {
                if (MetaData == null)
                {
                    // CheckPackageStatus never compares this value, because it returns Online
                    // first when there is no metadata.
                    return "0.0.0.0";
                }
                return MetaData.Version;
            }
        }


        /// <summary>
        /// 获取网络发布号
        /// </summary>
        /// <value>网络发布号</value>
        /// <remarks>
        /// 调用模块数据的获取发布号
        /// </remarks>
        public string OnLineReleaseNum
        {
            get
            {
                return ModuleData.ReleaseNum;
            }
        }

        /// <summary>
        /// 获取本地发布号
        /// </summary>
        /// <value>本地发布号</value>
        /// <remarks>
        /// 调用本地数据的获取发布号
        /// </remarks>
        public string LocalReleaseNum
        {
            get
            {
                if (this.MetaData != null)
                {
                    return this.MetaData.ReleaseNum;
                }
                // Empty string, not null, when no local copy exists.
                return string.Empty;
            }
        }

        /// <summary>
        /// 是否需要下载语言
        /// </summary>
        /// <value>如果需要返回true,否则返回false</value>
        /// <remarks>
        /// 如果没数据包返回false，否则由药物数据包判断最新语言
        /// </remarks>
        public bool IsNeedDownLanguagePkg
        {
            get
            {
                // No local copy means nothing to translate, so no download is requested.
                if (MetaData == null) return false;
                return MetaData.IsNeedDownLanguagePkg(ModuleData.context.Config.LanguageCode);
            }
        }

        /// <summary>
        /// 获取依赖数据源
        /// </summary>
        /// <value>依赖数据源</value>
        /// <remarks>
        /// 调用模块数据的获取依赖数据源
        /// </remarks>
        public List<AbstractDependency> Dependencies
        {
            get
            {
                // These are the listed dependencies. CheckPackageStatus uses MetaData.Dependencies
                // instead.
                return ModuleData.Dependencies;
            }
        }

        /// <summary>
        /// 获取是否完整
        /// </summary>
        /// <value>完整返回true不完整返回false</value>
        public bool IsIntact
        {
            get
            {
                // False when no local copy exists.
                return MetaData != null && MetaData.IsIntact;
            }
            set
            {
                // Skipped when there is no local metadata or the value is unchanged, so the
                // metadata file is rewritten only on a real change.
                if (MetaData == null || MetaData.IsIntact == value)
                    return;
                MetaData.IsIntact = value;
                MetaData.WriteMetaToFile();
            }
        }

        /// <summary>
        /// 标记元数据完整
        /// </summary>
        [System.Obsolete("Use IsIntact instead.")]
        public void MarkMetaIntact()
        {
            // Same as setting IsIntact to true, including the write to file.
            IsIntact = true;
        }
        #endregion
	}
}
