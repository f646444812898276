/*
 * Adapts a NewModuleComponent to the platform's abstract component data. Most properties forward
 * to the wrapped component. Name falls back to Code, PackageUrl goes through the registry's CDN
 * rewrite, and Dependencies is wrapped lazily and then cached. ReadMetaData loads the component's
 * meta file from disk and picks the equipment or the plain meta format by looking for text
 * markers. It returns null when the file is absent, unreadable or deserializes to nothing.
 */
namespace VLabPlatform
{
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using VLabInterface;

    internal class NewModuleComponentData : AbstractComponentModuleData
    {
        /// <summary>
        /// 仅用作序列化实例到Json文件
        /// </summary>
        [JsonProperty]
        private NewModuleComponent component;

        /// <summary>
        /// Built on the first Dependencies read and never rebuilt afterwards.
        /// </summary>
        private List<AbstractDependency> dependencies;

        public NewModuleComponentData(IVLabPlatContext context, NewModuleComponent component) : base(context)
        {
            this.component = component;
        }

        public override string Code
        {
            get
            {
                return this.component.Code;
            }
        }

        public override string Name
        {
            get
            {
                // A null or empty name shows the code instead, so a component without a name is
                // labelled by its code.
                if (string.IsNullOrEmpty(component.Name))
                {
                    return this.component.Code;
                }
                return this.component.Name;
            }
        }

        public override string Id
        {
            get
            {
                return this.component.Id;
            }
        }

        public override string Version
        {
            get
            {
                return this.component.Version;
            }
        }

        public override string PackageUrl
        {
            get
            {
                // A null or empty URL returns an empty string without consulting the registry.
                if (string.IsNullOrEmpty(this.component.PackageUrl))
                {
                    return string.Empty;
                }
                return this.context.Service.TransCdnAddress(this.component.PackageUrl);
            }
        }

        public override string Status
        {
            get
            {
                return this.component.Status;
            }
        }

        public override string ReleaseNum
        {
            get
            {
                return this.component.ReleaseNum;
            }
        }

        public override string Type
        {
            get
            {
                return this.component.Type;
            }
        }

        public override List<AbstractDependency> Dependencies
        {
            get
            {
                // The first read builds the list. A null or empty source yields an empty list, not
                // null, so callers can iterate without a null check.
                if (this.dependencies == null)
                {
                    this.dependencies = new List<AbstractDependency>();
                    if (this.component.Dependencies != null && this.component.Dependencies.Count > 0)
                    {
                        foreach (var item in this.component.Dependencies)
                        {
                            // Items are wrapped without CheckIsValid, so entries with empty fields
                            // are kept.
                            this.dependencies.Add(new NewModuleDependency(item));
                        }
                    }
                }

                return this.dependencies;
            }
        }

        public override List<string> Platforms
        {
            get
            {
                return this.component.Platforms;
            }
        }

        internal override AbstractComponentMetaData ReadMetaData()
        {
            // A missing meta file is not treated as an error: null is returned without logging.
            if (!File.Exists(base.MetaFilePath))
            {
                return null;
            }

            try
            {
                string metaString = FileReader.ReadStringFromFile(this.MetaFilePath);
                // The format is chosen by plain text search. Any file that contains both
                // "LuaAgent" and "Tags" anywhere, even inside a value, is read as equipment meta.
                if (metaString.Contains("LuaAgent") && metaString.Contains("Tags"))
                {
                    NewModuleEquipmentMeta newEquipmentMeta = JsonConvert.DeserializeObject<NewModuleEquipmentMeta>(metaString);
                    // DeserializeObject returns null for JSON that is empty or reads "null", and
                    // that case falls through to the final return null.
                    if (newEquipmentMeta != null)
                    {
                        return new NewModuleComponentMetaData(context, newEquipmentMeta);
                    }
                }
                else
                {
                    NewModuleComponentMeta newMeta = JsonConvert.DeserializeObject<NewModuleComponentMeta>(metaString);
                    if (newMeta != null)
                    {
                        return new NewModuleComponentMetaData(context, newMeta);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Read and parse failures are logged and swallowed, so callers get the same null
                // as for a missing file.
                LogUtility.LogError("[NewModuleComponentData] ReadMetaData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }

            return null;
        }
    }
}
