/*
 * Describes a downloadable language package and loads its word list. NMLanguagePkgData forwards
 * code, version, language and URL from an NMLanguagePkg record and derives the package's Language
 * folder under the module unpack path. ReadMetaData then reads the JSON file named after the
 * configured language from that folder and wraps it as NMLanguagePkgMetaData for translation
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NMLanguagePkgData : AbstractLanguagePkgModuleData
    {
        protected NMLanguagePkg languagePkg;
        [Newtonsoft.Json.JsonIgnore]
        protected IVLabPlatContext context;
        public NMLanguagePkgData(IVLabPlatContext context,NMLanguagePkg languagePkg)
        {
            this.languagePkg = languagePkg;
            this.context = context;
        }

        public override string Code
        {
            get
            {
                return this.languagePkg.Code;
            }
        }

        public override string Version
        {
            get
            {
                return this.languagePkg.Version;
            }
        }

        public override string LanguageCode
        {
            get {
                return this.languagePkg.Language;
            }
        }
        public override string PackageUrl
        {
            get
            {
                return languagePkg.PackageUrl;
            }
        }

        public override string LanguagePath
        {
            get
            {
                // The folder is "Language" under the unpack path for this package code, with a
                // trailing slash.
                return string.Format("{0}/{1}/", AbstractModuleMetaData.GetUnpackPath(this.context,this.Code,null),"Language");
            }
        }

        internal override AbstractLanguagePkgMetaData ReadMetaData()
        {
            // The file is picked by the running configuration's language, not this package's
            // LanguageCode, e.g. en_US.json.
            string metaFileFullPath = string.Format("{0}/{1}.json", this.LanguagePath, this.context.Config.LanguageCode);
            if (!File.Exists(metaFileFullPath))
            {
                return null;
            }

            try
            {
                string meta = FileReader.ReadStringFromFile(metaFileFullPath);
                // The file is read as a JSON object mapping keys to words. A literal null yields
                // no dictionary and falls through to return null, and any read or parse exception
                // is logged and also gives null.
                Dictionary<string,string> dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(meta);
                if (dict != null)
                {
                    return new NMLanguagePkgMetaData(new NMLanguagePkgMeta(this.context.Config.LanguageCode,dict));
                }
            }
            catch (Exception e)
            {
                LogUtility.LogError("[NMLanguagePkgData] ReadMetaData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }
            return null;
        }
    }
}
