/*
 * Supplies a drug package's language data. LanguagePath gives the folder that holds its text, and
 * ReadMetaData loads the JSON file that NMDrugLanguagePkgHelper picks for the configured language.
 * Only the drug name from that file is kept, stored under the key ObjName in the returned
 * metadata.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace VLabPlatform
{
   internal class NMDrugLanguagePkgData : NMLanguagePkgData
   {
      public NMDrugLanguagePkgData( IVLabPlatContext context, NMLanguagePkg languagePkg )
         : base(context, languagePkg)
      {

      }

		public override string LanguagePath
		{
			get
			{
				var path = AbstractModuleMetaData.GetUnpackPath(context, Code, "DRUG");
				// Languages other than zh_CN get a trailing /Language/ segment, which is the
				// folder GetLanguagePkgFile searches for them.
				if (LanguageCode != "zh_CN")
					path += string.Format("/{0}/", "Language");
				return path;
			}
		}

      internal override AbstractLanguagePkgMetaData ReadMetaData()
      {
         var unpackPath = AbstractModuleMetaData.GetUnpackPath( context, Code, "DRUG" );
         string languageCode = context.Config.LanguageCode;
			string metaFilePath = NMDrugLanguagePkgHelper.GetLanguagePkgFile(unpackPath, languageCode);

         // A missing file or a null parse result gives null; exceptions are logged and also give
         // null.
         if ( !File.Exists( metaFilePath ) )
            return null;

         try
         {
            var drugCfgSrc = JsonConvert.DeserializeObject<NewDrugCfgV21Src>( FileReader.ReadStringFromFile( metaFilePath ) );
            if ( drugCfgSrc == null )
               return null;

            var dict = new Dictionary<string, string> { { "ObjName", drugCfgSrc.Name } };
            var meta = new NMLanguagePkgMeta( context.Config.LanguageCode, dict );
            return new NMLanguagePkgMetaData( meta );
         }
         catch ( Exception ex )
         {
            LogUtility.LogError( "[NMLanguagePkgData] ReadMetaData exception: {0}\r\n{1}", ex.Message, ex.StackTrace );
         }

         return null;
      }
   }
}
