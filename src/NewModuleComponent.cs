/*
 * Describes one module component as the module service returns it in JSON, using snake_case keys
 * such as package_url and dependent_info.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    using Newtonsoft.Json;

    public class NewModuleComponent
    {

        [JsonProperty("id")]
        public string Id { get; internal set; }

        [JsonProperty("version")]
        public string Version { get; internal set; }

        [JsonProperty("release_num")]
        public string ReleaseNum { get; internal set; }

        [JsonProperty("status")]
        public string Status { get; internal set; }

        /// <summary>
        /// Stored as received. NewModuleComponentData rewrites it through the CDN host substitution
        /// when it is read.
        /// </summary>
        [JsonProperty("package_url")]
        public string PackageUrl { get; internal set; }

        [JsonProperty("code")]
        public string Code { get; internal set; }

        [JsonProperty("name")]
        public string Name { get; internal set; }

        [JsonProperty("type")]
        public string Type { get; internal set; }

        /// <summary>
        /// Raw dependency entries. NewModuleComponentData wraps each one in a NewModuleDependency
        /// on first access.
        /// </summary>
        [JsonProperty("dependent_info")]
        public List<NewModuleDependencyItem> Dependencies { get; internal set; }

        [JsonProperty("platforms_type")]
        public List<string> Platforms { get; internal set; }
    }
}
