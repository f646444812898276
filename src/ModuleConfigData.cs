/*
 * Wraps one configuration's server record and reads its local metadata on demand. The local
 * version, release number, language-package need and package status are derived from that
 * metadata. MetaData is re-read through ModuleData.ReadMetaData when nothing is cached or
 * IsMetaDirty is set. Setting IsIntact writes the metadata back to file when the value changes.
 * There is no language package and no dependency check, and the name comes only from the server
 * record.
 */
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class ModuleConfigData
    {
        /// <summary>
        /// Cached ReadMetaData result. A null result is retried on every MetaData access.
        /// </summary>
        AbstractConfigMetaData metaData;

        [System.Obsolete("Use IsMetaDirty instead.")]
        public bool IsMetaUpdated
        {
            get => IsMetaDirty; set => IsMetaDirty = value;
        }
        
        /// <summary>
        /// 标识ModuleConfigData中MetaData被修改，值为true则会强制重新解析Meta数据
        /// </summary>
        public bool IsMetaDirty { get; set; }
        
        public ModuleConfigData(AbstractConfigModuleData moduleData)
        {
            this.ModuleData = moduleData;
        }
        
        /// <summary>
        /// 模块数据，总是从服务器返回的原始数据
        /// </summary>
        public AbstractConfigModuleData ModuleData { get; internal set; }

        /// <summary>
        /// 元数据，下载到本地时解析大压缩包中的meta.xml或meta.ini
        /// </summary>
        public AbstractConfigMetaData MetaData
        {
            get
            {
                // IsMetaDirty is a plain auto-property, so only an explicit set forces a re-read,
                // and the flag is reset right after it.
                if (metaData == null || IsMetaDirty)
                {
                    metaData = ModuleData.ReadMetaData();
                    IsMetaDirty = false;
                }
                return metaData;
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
            // Same order as for components, but with no dependency step. No metadata gives Online.
            // A needed language package, or VersionHelper.CheckVersion returning true, gives
            // Update. Anything that passes both checks is Local.
            if (MetaData == null)
            {
                LogUtility.LogInfo("[ModuleConfigData] CheckPackageStatus log: The Config {0} does not exist local file." , Code);
                return ModulePackageState.Online;
            }

            if (IsNeedDownLanguagePkg)
            {
                LogUtility.LogInfo("[ModuleConfigData] CheckPackageStatus log: The Resource {0} need down language pkg {0} {1} {2}." , Code, LocalVersion, ModuleData.context.Config.LanguageCode);
                return ModulePackageState.Update;
            }

            if (VersionHelper.CheckVersion(LocalVersion, dependentVersion))
            {
                LogUtility.LogInfo("[ModuleConfigData] CheckPackageStatus log: The Config {0} LocalVersion {1} lower than dependentVersion {2}" , Code, LocalVersion, dependentVersion);
                return ModulePackageState.Update;
            }

            return ModulePackageState.Local;
        }
        
        
        
        public string Code { get => ModuleData.Code; }
        /// <summary>
        /// Taken from the server record, never from local metadata.
        /// </summary>
        public string Name { get => ModuleData.Name; }

        public string OnlineVersion { get => ModuleData.Version; }
        public string LocalVersion
        {
            get
            {
                if (MetaData == null)
                    return "0.0.0.0";
                return MetaData.Version;
            }
            
        }
        
        public string OnLineReleaseNum { get => ModuleData.ReleaseNum; }
        public string LocalReleaseNum
        {
            get
            {
                // Empty string, not null, without local metadata.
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
                // False without metadata; CheckPackageStatus has already returned Online before
                // reaching this.
                if (MetaData == null) 
                {
                    return false;
                }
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
                return MetaData != null && MetaData.IsIntact;
            }
            set 
            { 
                // Does nothing without metadata or when the value is unchanged, so the file is
                // written only on a real change.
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
