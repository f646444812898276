/*
 * Presents a dependency from either of two JSON shapes through the AbstractDependency interface.
 * NewModuleDependencyItem matches the service's lower-case keys and carries an extra ndr_uuid.
 * NewMetaDependencyItem matches the meta file's capitalized keys. A NewModuleDependency holds one
 * of the two, and each property reads the service item when it is present and otherwise the meta
 * item.
 */
using System;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class NewModuleDependency : AbstractDependency
    {
        /// <summary>
        /// Each constructor sets at most one of these two fields, and every property checks
        /// moduleDependency first.
        /// </summary>
        private readonly NewModuleDependencyItem moduleDependency;
        private readonly NewMetaDependencyItem metaDependency;

        public override string Code
        {
            get
            {
                if (this.moduleDependency != null)
                {
                    return this.moduleDependency.Code;
                }
                // Falls back to the meta item. Reading any property requires that one of the two
                // items was supplied.
                return this.metaDependency.Code;
            }
        }

        public override string Name
        {
            get
            {
                if (this.moduleDependency != null)
                {
                    return this.moduleDependency.Name;
                }
                return this.metaDependency.Name;
            }
        }

        public override string ResourceType
        {
            get
            {
                if (this.moduleDependency != null)
                {
                    // In both shapes, ResourceType comes from the item's Type field.
                    return this.moduleDependency.Type;
                }
                return this.metaDependency.Type;
            }
        }

        public override string Version
        {
            get
            {
                if (this.moduleDependency != null)
                {
                    return this.moduleDependency.Version;
                }
                return this.metaDependency.Version;
            }
        }

        /// <summary>
        /// This constructor leaves both items null.
        /// </summary>
        public NewModuleDependency() { }

        /// <summary>
        /// NewModuleComponentData uses this constructor for the service's dependency entries.
        /// </summary>
        public NewModuleDependency(NewModuleDependencyItem moduleDependency)
        {
            this.moduleDependency = moduleDependency;
        }

        public NewModuleDependency(NewMetaDependencyItem metaDependency)
        {
            this.metaDependency = metaDependency;
        }
    }

    public class NewMetaDependencyItem
    {
        [JsonProperty("Code")]
        public string Code { get; internal set; }

        [JsonProperty("Name")]
        public string Name { get; internal set; }

        [JsonProperty("Type")]
        public string Type { get; internal set; }

        [JsonProperty("Version")]
        public string Version { get; internal set; }
    }

    public class NewModuleDependencyItem
    {
        [JsonProperty("type")]
        public string Type { get; internal set; }

        [JsonProperty("code")]
        public string Code { get; internal set; }

        [JsonProperty("name")]
        public string Name { get; internal set; }

        [JsonProperty("version")]
        public string Version { get; internal set; }

        [JsonProperty("ndr_uuid")]
        public string NdrUuid { get; internal set; }

        /// <summary>
        /// Requires Code, Type and Version to be non-empty; Name and NdrUuid are not checked. For
        /// example, code "x", type "y" and an empty version give false.
        /// </summary>
        public bool CheckIsValid()
        {
            if (string.IsNullOrEmpty(this.Code))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.Type))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.Version))
            {
                return false;
            }
            return true;
        }

    }
}
