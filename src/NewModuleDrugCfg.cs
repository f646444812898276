/*
 * Base for new-style drug configurations, with a factory that picks the reader class from the
 * model version string.
 */
using System;
using Newtonsoft.Json;


namespace VLabPlatform
{
   #region Drug

   /// <summary>
   /// 新的药品配置实现抽象类。
   /// </summary>
   internal abstract class NewModuleDrugCfg : AbstractDrugCfg
   {
      public NewModuleDrugCfg( string drugCfgStr )
         :base(drugCfgStr)
      {
      }

      /// <summary>
      /// Versions 2.1 and above parse as NewDrugCfgV21Src into NewModuleDrugCfgV21, and lower ones
      /// as NewDrugCfgV20Src into NewModuleDrugCfgV20. For example, "2.0" picks V20, while "2.1"
      /// and "2.10" pick V21 because Version compares numeric parts.
      /// </summary>
      public static NewModuleDrugCfg Deserialize( IVLabPlatContext context, string modelVersion, string drugCfgStr )
      {
         // An empty version or empty JSON is logged and gives null.
         if ( string.IsNullOrEmpty( modelVersion ) || string.IsNullOrEmpty( drugCfgStr ) )
         {
            LogUtility.LogError( "[NewModuleDrugCfg] Deserialize: model version or json string is null or empty, model version :{0}, json:{1}", modelVersion, drugCfgStr );
            return null;
         }

         var version = new Version(modelVersion);
         var targetVersion = new Version( "2.1" );
         try
         {
            if ( version >= targetVersion )
            {
               var drugCfgSrc = JsonConvert.DeserializeObject<NewDrugCfgV21Src>(drugCfgStr);
               return drugCfgSrc != null ? new NewModuleDrugCfgV21(drugCfgSrc, drugCfgStr ) : null;
            }
            else
            {
               var drugCfgSrc = JsonConvert.DeserializeObject<NewDrugCfgV20Src>( drugCfgStr );
               return drugCfgSrc != null ? new NewModuleDrugCfgV20(context, drugCfgSrc, drugCfgStr) : null;
            }
         }
         catch ( Exception ex )
         {
            // Parse exceptions are logged and fall through to null, as does a null parse result.
            LogUtility.LogError( "[NewModuleDrugCfg] Deserialize exception: {0}\r\n{1}", ex.Message, ex.StackTrace );
         }

         return null;
      }
   }

   #endregion Drug
}
