/*
 * Wraps a listed equipment module and loads its local metadata, menu data, introductions and
 * illustrations on demand, keeping each until its own dirty flag is set. The language package
 * comes from the context's data manager on first use and drives the translated Name. Versions,
 * release numbers and CheckPackageStatus compare the local metadata with the listed module data.
 * When no local metadata exists, they fall back to the listed values or Online. Setting
 * IsMetaDirty flags all four caches and the language package for reload.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public class ModuleEquipmentData
    {
        /// <summary>
        /// Each flag is cleared only by its own getter after reloading, so the caches refresh
        /// independently.
        /// </summary>
        private bool isMetaDirty = false;
        private bool isMenuDirty = false;
        private bool isIntroduceMetaDirty = false;
        private bool isIllustrationMetaDirty = false;

        private AbstractEquipmentMetaData metaData = null;
        private AbstractEquipmentMenuData menuData = null;
        private List<IntroduceMetaData> introduces = null;
        private List<IllustrationMetaData> illustrations = null;

        private ModuleLanguagePkgData languagePkgData = null;

        /// <summary>
        /// 设置数据（使数据文件重载）
        /// </summary>
        [System.Obsolete("Use IsMetaDirty instead.")]
        public void SetMetaDirty()
        {
            IsMetaDirty = true;
        }

        #region public

        /// <summary>
		/// 数据是否更新（重载）
		/// </summary>
		/// <value><c>true</c> if this instance is data updated; otherwise, <c>false</c>.</value>
		public bool IsMetaDirty
		{
            get
            {
                // Reading LanguagePkgData here may ask the data manager for the package as a side
                // effect.
                return isMetaDirty || isMenuDirty || isIntroduceMetaDirty || isIllustrationMetaDirty
                    || (LanguagePkgData != null && LanguagePkgData.IsMetaDirty);
            }
            // Any assigned value, true or false, flags every cache. The flags clear only as each
            // getter reloads.
            set
            {
                isMetaDirty = true;
                isMenuDirty = true;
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
        public ModuleEquipmentData(AbstractEquipmentModuleData moduleData)
        {
            this.ModuleData = moduleData;
        }

        public AbstractEquipmentModuleData ModuleData { get; internal set; }

		public AbstractEquipmentMetaData MetaData
		{
			get
			{
                // A null metadata result is not kept, so the read repeats on every access until
                // one is returned.
                if (metaData == null || isMetaDirty)
				{
					metaData = ModuleData.ReadMetaData();
                    isMetaDirty = false;
				}
				return metaData;
			}
		}

        public AbstractEquipmentMenuData MenuData
        {
            get
            {
                // Menu data reloads under its own flag, independent of MetaData.
                if (menuData == null || isMenuDirty)
                {
                    menuData = ModuleData.ReadMenuData();
                    isMenuDirty = false;
                }
                return menuData;
            }
        }

#pragma warning disable CS0618 // IntroduceMetaData
        [System.Obsolete("器材反馈该数据文件已经废弃(旧管理平台器材依然沿用)")]
        public List<IntroduceMetaData> Introduces
        {
            get
            {
                if (introduces == null || isIntroduceMetaDirty)
				{
                    introduces = ModuleData.ReadIntroduceMetaData();
                    isIntroduceMetaDirty = false;
				}
                return introduces;
            }
        }
#pragma warning restore CS0618 // IntroduceMetaData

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

		public ModuleLanguagePkgData LanguagePkgData
		{
			get
			{
				// Looked up only while null. Once found, the package is kept until the internal
				// setter replaces it.
				if (languagePkgData == null)
				{
					ILabDataManager dataManager = ModuleData.context.DataManager;
					// The two manager types named here receive this item and its Code through
					// AddLocalLanguagePkgData. Any other manager gets only the Code through
					// GetLanguagePkg.
					if (dataManager is NewLabDataManager)
					{
						languagePkgData = (dataManager as NewLabDataManager).AddLocalLanguagePkgData (this, this.Code);
					}
                    else if (dataManager is OfflineDataMgr)
                    {
                        languagePkgData = (dataManager as OfflineDataMgr).AddLocalLanguagePkgData(this, this.Code);
                    }
					else
					{
						languagePkgData = dataManager.GetLanguagePkg (this.Code);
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

		public ModulePackageState PackageStatus
		{
			get
			{
				// Compares the local version with the listed one, so an older local copy reports
				// Update.
				return CheckPackageStatus (OnlineVersion);
			}
		}

        public ModulePackageState CheckPackageStatus (string dependentVersion)
        {
            // Order matters and the first match wins. No metadata gives Online. A needed language
            // package or an older local version gives Update. Otherwise the dependency check runs
            // over the local metadata's Dependencies.
            if (MetaData == null) 
			{
                LogUtility.LogInfo("[ModuleEquipmentData] CheckPackageStatus log: The Equipment {0} does not exist local file.", Code);
				return ModulePackageState.Online;
            }

            if (IsNeedDownLanguagePkg)
			{
                LogUtility.LogInfo("[ModuleEquipmentData] CheckPackageStatus log: The Resource {0} need down language pkg {0} {1} {2}.", Code, LocalVersion, ModuleData.context.Config.LanguageCode);
				return ModulePackageState.Update;
			}
			if (VersionHelper.CheckVersion(this.LocalVersion, dependentVersion))
            {
                LogUtility.LogInfo("[ModuleEquipmentData] CheckPackageStatus log: The Equipment {0} LocalVersion {1} lower than dependentVersion {2}", Code, LocalVersion, dependentVersion);
				return ModulePackageState.Update;
			}
            return NewModulePackageStatusHelper.CheckDependenciesStatus(this.ModuleData.context, this.MetaData.Dependencies);
		}

        /// <summary>
        /// Cached translation of the name, reset by the LanguagePkgData setter.
        /// </summary>
        private string localName;
		public string Name
		{
			get
			{
				if (MetaData == null || LanguagePkgData == null)
				{
					return ModuleData.Name;
				}

				// A dirty package forces a new lookup. Translate reloads the package's metadata
				// and clears its flag, so this happens once per dirty mark.
				if (string.IsNullOrEmpty(localName) || LanguagePkgData.IsMetaDirty)
				{
					localName = LanguagePkgData.Translate("ObjName");
					// The key coming back unchanged means there is no entry, so the local metadata
					// name is used instead.
					if (localName == "ObjName")
					{
						localName = MetaData.Name;
					}
				}
				return localName;
			}
		}

        public string Code
        {
            get
            {
                return ModuleData.Code;
            }
        }

        public string OnlineVersion
        {
            get
            {
                return ModuleData.Version;
            }
        }

        public string LocalVersion
        {
            get
            {
                if (MetaData != null)
                {
                    return MetaData.Version;
                }
                // Version reported when no local copy exists. CheckPackageStatus returns Online
                // before comparing it.
                return "0.0.0.0";
            }
        }

        public string OnLineReleaseNum
        {
            get
            {
                return ModuleData.ReleaseNum;
            }
        }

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

        public bool IsNeedDownLanguagePkg
        {
            get
            {
                // No local copy means no language download is requested.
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
                // Writes the metadata file only when local metadata exists and the value actually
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
            IsIntact = true;
        }
        #endregion
    }
}
