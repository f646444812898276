/*
 * Loaded contents of one language package, looked up by word key through two Translate overloads.
 */
namespace VLabPlatform
{
    public abstract class AbstractLanguagePkgMetaData
    {
        public abstract string LanguageCode { get; }

        public abstract string Translate(string wordKey);
        public abstract bool Translate(string wordKey, out string keyValue);
    }
}
