/*
 * Answers word lookups for one language from a key-to-word dictionary, returning the key itself
 * whenever no word is found.
 */
namespace VLabPlatform
{
    internal class NMLanguagePkgMetaData : AbstractLanguagePkgMetaData
    {
        private readonly NMLanguagePkgMeta meta;
        public NMLanguagePkgMetaData(NMLanguagePkgMeta meta)
        {
            this.meta = meta;
        }

        public override string LanguageCode
        {
            get
            {
                return this.meta.LanguageCode;
            }
        }

        public override string Translate(string wordKey)
        {
            // Null or empty keys come back unchanged, as do keys missing from the dictionary or
            // any key when the dictionary is null. For example, a missing "ObjName" returns
            // "ObjName".
            if (string.IsNullOrEmpty(wordKey))
            {
                return wordKey;
            }
            if (this.meta.WordDict != null && this.meta.WordDict.ContainsKey(wordKey))
            {
                return meta.WordDict[wordKey];
            }
            return wordKey;
        }

        public override bool Translate(string wordKey, out string keyValue)
        {
            // keyValue starts as the key, so on a false result callers still get the key as
            // fallback text.
            keyValue = wordKey;
            if (string.IsNullOrEmpty(wordKey))
            {
                return false;
            }
            if (this.meta.WordDict == null || !this.meta.WordDict.ContainsKey(wordKey))
            {
                return false;
            }
            keyValue = meta.WordDict[wordKey];
            return true;
        }
    }
}
