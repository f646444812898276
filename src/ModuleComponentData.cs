/*
 * Wraps one component's server record and joins it, on demand, with its local metadata and its
 * language package. MetaData is read through the record's ReadMetaData on first use or after the
 * component's dirty flag is set. LanguagePkgData is obtained from the context's data manager on
 * first use. The translated name, local version, release number, language-package need and package
 * state are derived from these two. Name falls back to the server record when no local metadata
 * exists, and the local values fall back to defaults. CheckPackageStatus runs its checks in a
 * fixed order, and IsIntact writes the metadata back to file when its value changes.
 */
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class ModuleComponentData
    {
        /// <summary>
        /// Written by the IsMetaDirty setter and cleared after each re-read in the MetaData getter.
        /// </summary>
        bool isMetaDirty;
        /// <summary>
        /// Filled on the first read of LanguagePkgData, or through that property's internal setter.
        /// </summary>
        ModuleLanguagePkgData languagePkgData;
        /// <summary>
        /// JsonProperty makes Newtonsoft include this private field when serializing.
        /// </summary>
        [JsonProperty]
        AbstractComponentModuleData moduleData;
        /// <summary>
        /// Cached result of ReadMetaData. Null means either not read yet or no local metadata, and
        /// either case triggers another read on the next MetaData access.
        /// </summary>
        [JsonProperty]
        AbstractComponentMetaData  metaData;

        [System.Obsolete("Use IsMetaDirty instead.")]
        public bool IsMetaUpdated
        {
            // Reads and writes through IsMetaDirty.
            get => IsMetaDirty; set => IsMetaDirty = value;
        }

        [System.Obsolete("Use IsMetaDirty instead.")]
        public void SetMetaDirty()
        {
            IsMetaDirty = true;
        }
        
        /// <summary>
        /// 标识ModuleComponentData中MetaData或其中LangaugePkgData被修改，修改值为false不会强制更新，当前值为true则会强制重新解析Meta数据
        /// </summary>
        public bool IsMetaDirty
        {
            get
            {
                // Reads the field, not the property, so checking dirtiness never creates the
                // language package. The result is dirty if either flag is set.
                return isMetaDirty || (languagePkgData != null && languagePkgData.IsMetaDirty);
            }
            set
            {
                // False only clears the component's own flag; true also marks the language package.
                isMetaDirty = value;
                // This uses the property, so setting true can first create the package through the
                // data manager and then mark it dirty.
                if (value && LanguagePkgData != null)
                {
                    LanguagePkgData.IsMetaDirty = true;
                }
            }
        }

        /// <summary>
        /// 构造函数，传入模块数据
        /// </summary>
        /// <param name="moduleData">模块数据</param>
        public ModuleComponentData(AbstractComponentModuleData moduleData)
        {
            this.moduleData = moduleData;
        }
        
        /// <summary>
        /// 模块数据，总是从服务器返回的原始数据
        /// </summary>
        public AbstractComponentModuleData ModuleData { get => moduleData; internal set => moduleData = value; }

        /// <summary>
        /// 元数据，下载到本地时解析大压缩包中的meta.xml或meta.ini
        /// </summary>
        public AbstractComponentMetaData MetaData
        {
            get
            {
                // Only the component's own flag forces a re-read here. A dirty language package
                // alone leaves the cached metadata in place.
                if (metaData == null || isMetaDirty)
                {
                    metaData = ModuleData.ReadMetaData();
                    // Clearing after the read means each dirty mark costs one ReadMetaData call.
                    isMetaDirty = false;
                }
                return metaData;
            }
        }

        /// <summary>
        /// 多语言数据
        /// </summary>
        public ModuleLanguagePkgData LanguagePkgData
        {
            get
            {
                if (languagePkgData == null)
                {
                    // The source depends on the data manager's type. The two managers tested below
                    // register a local package for this component and its code. Any other manager
                    // looks a package up by Code.
                    var dataMgr = ModuleData.context.DataManager;
                    if (dataMgr is NewLabDataManager)
                    {
                        languagePkgData = (dataMgr as NewLabDataManager).AddLocalLanguagePkgData(this, Code);
                    }
                    else if (dataMgr is OfflineDataMgr)
                    {
                        languagePkgData = (dataMgr as OfflineDataMgr).AddLocalLanguagePkgData(this, Code);
                    }
                    else
                    {
                        languagePkgData = dataMgr.GetLanguagePkg(Code);
                    }
                }
                // If the data manager returns null, the field stays null and the next access asks
                // again.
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
        /// 获取本地包状态
        /// </summary>
        public ModulePackageState PackageStatus => CheckPackageStatus(OnlineVersion);        

        /// <summary>
        /// 根据生效包状态判断本地配置包是否可用
        /// </summary>
        /// <param name="dependentVersion">生效包对配置包的版本依赖</param>
        public ModulePackageState CheckPackageStatus(string dependentVersion)
        {
            // The first matching check wins. No local metadata gives Online. A needed language
            // package for the current language gives Update. VersionHelper.CheckVersion returning
            // true gives Update. Otherwise the dependencies decide. For example, a component with
            // no local files is Online whatever dependentVersion is.
            if (MetaData == null)
            {
                LogUtility.LogInfo("[ModuleComponentData] CheckPackageStatus log: The Component {0} does not exist local file." , Code);
                return ModulePackageState.Online;
            }

            if (IsNeedDownLanguagePkg)
            {
                LogUtility.LogInfo("[ModuleComponentData] CheckPackageStatus log: The Resource {0} need down language pkg {0} {1} {2}." , Code, LocalVersion, ModuleData.context.Config.LanguageCode);
                return ModulePackageState.Update;
            }

            // PackageStatus passes OnlineVersion here, so the plain status compares the local meta
            // version with the server version.
            if (VersionHelper.CheckVersion(LocalVersion, dependentVersion))
            {
                LogUtility.LogInfo("[ModuleComponentData] CheckPackageStatus log: The Component {0} LocalVersion {1} lower than dependentVersion {2}" , Code, LocalVersion, dependentVersion);
                return ModulePackageState.Update;
            }

            // The dependency list comes from the local metadata and is judged through the shared
            // context.
            return NewModulePackageStatusHelper.CheckDependenciesStatus(ModuleData.context, MetaData.Dependencies);
        }
        
        /// <summary>
        /// Cached translated name. The LanguagePkgData setter clears it when a package is assigned
        /// or dropped.
        /// </summary>
        string localName;
        
        public string Name
        {
            get
            {
                // Evaluating this condition reads LanguagePkgData, so asking for Name can create
                // the language package.
                if (MetaData == null || LanguagePkgData == null)
                {
                    return ModuleData.Name;
                }
                else
                {
                    // The cached translation is kept until the language package is replaced or marked dirty.
                    if (string.IsNullOrEmpty(localName) || LanguagePkgData.IsMetaDirty)
                    {
                        // An empty translation fails the IsNullOrEmpty test above, so it is looked
                        // up again on every call.
                        localName = LanguagePkgData.Translate("ObjName");
                        if (localName == "ObjName") // 无相关文本，取 meta 中的名称
                        {
                            localName = MetaData.Name;
                        }
                    }

                    return localName;
                }
                
            }
        }
        
        public string Code { get => ModuleData.Code; }
        public string Type { get => ModuleData.Type; }

        public string OnlineVersion { get => ModuleData.Version; }
        public string LocalVersion
        {
            get
            {
                if (MetaData != null)
                    return MetaData.Version;
                // CheckPackageStatus returns Online before it would compare this default.
                return "0.0.0.0";
            }
        }

        public string OnLineReleaseNum { get => ModuleData.ReleaseNum; }
        public string LocalReleaseNum
        {
            get
            {
                // Without local metadata this is empty, not null.
                if (MetaData != null)
                    return MetaData.ReleaseNum;
                return string.Empty;
            }
            
        }
        
        /// <summary>
        /// 是否需要下载对应语言包
        /// </summary>
        public bool IsNeedDownLanguagePkg
        {
            get
            {
                // Without metadata this is false, but CheckPackageStatus has already returned
                // Online before it asks.
                if (MetaData == null) 
                {
                    return false;
                }
                // Uses the language code currently in the shared config, so the answer can change
                // after a language switch.
                return MetaData.IsNeedDownLanguagePkg(ModuleData.context.Config.LanguageCode);
            }
        }
        
        /// <summary>
        /// mate是否解析完整，只有false的情况Unzip会强制写入新的mate文件
        /// </summary>
        public bool IsIntact
        {
            get
            {
                // False both when the metadata marks itself incomplete and when no metadata
                // exists.
                return MetaData != null && MetaData.IsIntact;
            }
            set
            {
                // Without metadata, or with an unchanged value, nothing is set or written, so
                // repeated assignments do not rewrite the meta file.
                if (MetaData != null && MetaData.IsIntact != value)
                {
                    MetaData.IsIntact = value;
                    // 同时更新meta数据至磁盘并更新记录的mate文件修改值，保证当前时间点两者一致
                    MetaData.WriteMetaToFile();
                }
            }
        }

        [System.Obsolete("Use IsIntact instead.")]
        public void MarkMetaIntact()
        {
            IsIntact = true;
        }
    }
}
