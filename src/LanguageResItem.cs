/*
 * Holds a language resource code and version pair; CheckValid accepts it only when both strings
 * are non-null and non-empty.
 */
namespace VLabPlatform
{
    public class LanguageResItem
    {
        public string code;

        public string version;

        public LanguageResItem(string code, string version)
        {
            this.code = code;
            this.version = version;
        }

        public bool CheckValid()
        {
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(version))
            {
                return false;
            }
            return true;
        }
    }
}
