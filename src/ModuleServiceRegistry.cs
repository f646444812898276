/*
 * Loads the module service configuration from a JSON file and exposes its hosts, statuses and
 * lookups. The constructor and Refresh read and deserialize the file. Any exception is logged and
 * not rethrown, which leaves serviceConfig as it was. Properties forward to the loaded config, and
 * only PlatformsType is also writable. API lookups scan the old or new entry list by exact name,
 * and TransCdnAddress rewrites CDN hosts inside URLs.
 */
using System;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class ModuleServiceRegistry
    {
        /// <summary>
        /// Each successful Refresh replaces this object as a whole. Every property and lookup reads
        /// through it.
        /// </summary>
        private ModuleServiceConfig serviceConfig;

        public string OldServiceHost
        {
            get
            {
                return this.serviceConfig.OldServiceHost;
            }
        }

        public string OldServiceStatus
        {
            get
            {
                return this.serviceConfig.OldServiceStatus;
            }
        }

        public string OriginalCsHost
        {
            get
            {
                return this.serviceConfig.OriginalCsHost;
            }
        }

        public string SubstituteCsHost
        {
            get
            {
                return this.serviceConfig.SubstituteCsHost;
            }
        }

        public string NewServiceHost
        {
            get
            {
                return this.serviceConfig.NewServiceHost;
            }
        }

        public string NewServiceStatus
        {
            get
            {
                return this.serviceConfig.NewServiceStatus;
            }
        }

        public string PlatformsType
        {
            get
            {
                return serviceConfig.PlatformsType;
            }
            // Changes only the config held in memory, so a later Refresh from file discards the
            // new value.
            set
            {
                serviceConfig.PlatformsType = value;
            }
        }

        public ModuleServiceRegistry(string cfgPath)
        {
            this.Refresh(cfgPath);
        }

        internal void Refresh(string cfgPath)
        {
            try
            {
                string cfgContent = FileReader.ReadStringFromFile(cfgPath);
                this.serviceConfig = JsonConvert.DeserializeObject<ModuleServiceConfig>(cfgContent);
            }
            catch (Exception e)
            {
                LogUtility.LogError("[ModuleServiceRegistry] Initialize exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }

        }

        /// <summary>
        /// Scans linearly and returns the first matching entry's API. An unknown name yields an
        /// empty string rather than null.
        /// </summary>
        public string GetOldServiceAPI(string serviceName)
        {
            foreach (var serviceEntry in this.serviceConfig.OldServiceEntries)
            {
                if (serviceName == serviceEntry.ServiceName)
                {
                    return serviceEntry.ServiceAPI;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Does the same lookup over NewServiceEntries.
        /// </summary>
        public string GetNewServiceAPI(string serviceName)
        {
            foreach (var serviceEntry in this.serviceConfig.NewServiceEntries)
            {
                if (serviceName == serviceEntry.ServiceName)
                {
                    return serviceEntry.ServiceAPI;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Example: with OriginalCsHost X and SubstituteCsHost Y, "X/pkg.zip" becomes "Y/pkg.zip".
        /// Replace substitutes every occurrence of X, not just the leading host.
        /// </summary>
        public string TransCdnAddress(string url)
        {
            // A null or empty input gives an empty string, so this method never returns null.
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            //   1. CDN替换
            if (string.IsNullOrEmpty(this.OriginalCsHost) || string.IsNullOrEmpty(this.SubstituteCsHost))
            {
                // If either host is missing, the URL passes through unchanged. The check also
                // keeps an empty OriginalCsHost away from Replace, which throws on an empty search
                // string.
                return url;
            }
            return url.Replace(this.OriginalCsHost, this.SubstituteCsHost);
        }
    }
}
