/*
 * Two code-and-version pairs. ResourcePkgItem is read from JSON with the keys code and version.
 * ResourceResItem is built in code and is the item type taken by
 * RequestResourcesByCodesForVersion. Each CheckValid can be overridden.
 */
using Newtonsoft.Json;

namespace VLabPlatform
{
    class ResourcePkgItem
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("version")]
        public string Version { get; set; }

        public virtual bool CheckValid()
        {
            // Both values must be non-empty. For example, code "A" with an empty version is
            // invalid, and no format check is made on the version.
            if (string.IsNullOrEmpty(Code) || string.IsNullOrEmpty(Version))
            {
                return false;
            }
            return true;
        }
    }
    
    public class ResourceResItem
    {
        public string code;
        public string version;

        public ResourceResItem(string code, string version)
        {
            this.code = code;
            this.version = version;
        }

        public virtual bool CheckValid()
        {
            // Same rule as ResourcePkgItem.CheckValid: a null or empty code or version fails.
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(version))
            {
                return false;
            }
            return true;
        }
    }

}
