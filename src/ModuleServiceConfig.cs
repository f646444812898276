/*
 * Declares the JSON shapes that Json.NET reads for module service configuration. These cover old
 * and new service hosts, statuses and name-to-API entry lists, a CDN host pair and a platform
 * type. Setters are internal, so code outside the assembly can only read these objects.
 * NewServiceStatus and PlatformsType keep their initial values when the JSON omits those keys.
 * ModuleServiceOveride and ModuleServiceOverideEntity describe overrides by type, code and
 * version.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VLabPlatform
{ 
    class ModuleServiceConfig
    {
        [JsonProperty("oldServiceStatus")]
        public string OldServiceStatus { get; internal set; }

        [JsonProperty("oldServiceHost")]
        public string OldServiceHost { get; internal set; }

        [JsonProperty("oldServiceEntries")]
        public List<ModuleServiceEntry> OldServiceEntries { get; internal set; }

        /// <summary>
        /// OriginalCsHost and SubstituteCsHost form the pair that
        /// ModuleServiceRegistry.TransCdnAddress uses to rewrite URLs.
        /// </summary>
        [JsonProperty("originalCsHost")]
        public string OriginalCsHost { get; internal set; }

        [JsonProperty("substituteCsHost")]
        public string SubstituteCsHost { get; internal set; }

        [JsonProperty("newServiceStatus")]
        public string NewServiceStatus { get; internal set; } = "ONLINE";

        [JsonProperty("newServiceHost")]
        public string NewServiceHost { get; internal set; }

        [JsonProperty("platformsType")]
        public string PlatformsType { get; internal set; } = "THREEDIMENSIONAL";

        [JsonProperty("newServiceEntries")]
        public List<ModuleServiceEntry> NewServiceEntries { get; internal set; }

    }

    /// <summary>
    /// Pairs one service name with its API path. The registry returns ServiceAPI from the first
    /// entry whose name matches exactly.
    /// </summary>
    public class ModuleServiceEntry
    {
        [JsonProperty("serviceName")]
        public string ServiceName { get; internal set; }

        [JsonProperty("serviceAPI")]
        public string ServiceAPI { get; internal set; }
    }

    public class ModuleServiceOveride
    {
        /// <summary>
        /// The JSON key is spelled "enalbe", and documents must use that spelling for IsEnable to
        /// be read.
        /// </summary>
        [JsonProperty("enalbe")]
        public bool IsEnable { get; internal set; }

        [JsonProperty("status")]
        public string Status { get; internal set; }

        [JsonProperty("overrideEntries")]
        public List<ModuleServiceOverideEntity> OverrideEntries { get; internal set; }
    }

    public class ModuleServiceOverideEntity
    {
        [JsonProperty("type")]
        public string Type { get; internal set; }

        [JsonProperty("code")]
        public string Code { get; internal set; }

        [JsonProperty("version")]
        public string Version { get; internal set; }
    }
}
