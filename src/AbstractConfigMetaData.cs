/*
 * Declares the abstract metadata of a configuration package: minimum engine and player versions,
 * resource type, change content, format, release number, and a template id and template version.
 * The internal constructor keeps subclasses inside this assembly.
 */
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public abstract class AbstractConfigMetaData: AbstractModuleMetaData
    {
        public abstract string MinEngineVersion { get; }
        public abstract string MinPlayerVersion { get; }
        public abstract string ResourceType { get; }
        
        public abstract string ChangeContent { get; }
        public abstract string Format { get; }
        public abstract string ReleaseNumber { get; }

        public abstract string TemplateId { get; }
        public abstract string TemplateVersion { get; }

        internal AbstractConfigMetaData(IVLabPlatContext context) : base(context)
        {
        }
    }
}
