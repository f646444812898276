/*
 * Holds the language package listing record and the loaded word table. NMLanguagePkg is filled
 * from JSON and can be tested with CheckValid. NMLanguagePkgMeta pairs a language code with the
 * dictionary read from a package file.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NMLanguagePkg
    {
        public NMLanguagePkg()
        {
            Version = "0.0.0.0";
        }
        /// <summary>
        /// 语言包编码
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; internal set; }
        
        /// <summary>
        /// 语言包版本
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; internal set; }

        /// <summary>
        /// 语言编码
        /// </summary>
        [JsonProperty(PropertyName = "language")]
        public string Language { get; internal set; }

        /// <summary>
        /// 语言包地址
        /// </summary>
        [JsonProperty(PropertyName = "package_url")]
        public string PackageUrl { get; internal set; }

        public bool CheckValid()
        {
            // Only Code, Language and PackageUrl must be non-empty; Version is not tested.
            if (string.IsNullOrEmpty(this.Code) || string.IsNullOrEmpty(this.Language) || string.IsNullOrEmpty(this.PackageUrl))
            {
                return false;
            }
            return true;
        }
    }

    internal class NMLanguagePkgMeta
    {
        public string LanguageCode { get; private set; }
        public Dictionary<string, string> WordDict { get; private set; }

        public NMLanguagePkgMeta(string languageCode, Dictionary<string, string> wordDict)
        {
            this.LanguageCode = languageCode;
            // Stores the caller's dictionary reference, not a copy.
            this.WordDict = wordDict;
        }
    }

}
