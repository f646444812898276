/*
 * Holds the platform's startup settings: the service config path, resource root, player and engine
 * versions, language, service platform, run mode and resource quality. Both constructors go
 * through Refresh, so every property is assigned in one place. ServiceCfgPath can be changed after
 * construction only by this class and its subclasses, and every other setting also by code in the
 * assembly.
 */
namespace VLabPlatform
{
    public class PlatCoreConfig
    {

        public string ServiceCfgPath { get; protected set; }

        /// <summary>
        /// GetUnpackPath appends a module code directly to this value, so it must end with a path
        /// separator for module folders to sit beneath it.
        /// </summary>
        public string ResourcePath { get; protected internal set; }

        public string PlayerVersion { get; protected internal set; }

        public string EngineVersion { get; protected internal set; }

        public string LanguageCode { get; protected internal set; }

        public ServicePlatform ServicePlatform { get; protected internal set; }

        /// <summary>
        /// Local mode makes GetUnpackPath use local drug and resource roots and enables the
        /// Menu.json fallback; the constructor defaults to Online.
        /// </summary>
        public RunTimeMode RunTimeMode { get; protected internal set; }

        public int ResourceQuality { get; protected internal set; }

        public PlatCoreConfig(string serviceCfgPath,
            string resourcePath,
            string playerVersion,
            string engineVersion,
            string languageCode = "zh_CN",
            ServicePlatform servicePlatform = ServicePlatform.SDP101,
            RunTimeMode runTimeMode = RunTimeMode.Online,
            int resourceQuality = 5)
        {
            Refresh(serviceCfgPath, 
                resourcePath, 
                playerVersion, 
                engineVersion, 
                languageCode, 
                servicePlatform, 
                runTimeMode,
                resourceQuality);
        }

        /// <summary>
        /// Copies every setting from another config into this one's own properties, so a later
        /// Refresh on either object does not change the other.
        /// </summary>
        protected internal PlatCoreConfig(PlatCoreConfig config)
        {
            Refresh(config.ServiceCfgPath,
                config.ResourcePath,
                config.PlayerVersion,
                config.EngineVersion,
                config.LanguageCode,
                config.ServicePlatform,
                config.RunTimeMode,
                config.ResourceQuality);
        }

        /// <summary>
        /// Assigns all eight settings without checks, so null paths or any quality value are stored
        /// as given.
        /// </summary>
        protected void Refresh(string serviceCfgPath,
            string resourcePath,
            string playerVersion,
            string engineVersion,
            string languageCode,
            ServicePlatform platform,
            RunTimeMode mode,
            int resQuality)
        {
            ServiceCfgPath = serviceCfgPath;
            ResourcePath = resourcePath;
            PlayerVersion = playerVersion;
            EngineVersion = engineVersion;
            LanguageCode = languageCode;
            ServicePlatform = platform;
            RunTimeMode = mode;
            ResourceQuality = resQuality;
        }

    }
}
