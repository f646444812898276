/*
 * Reads and converts drug configuration data across formats. NewDrugCfgSrcHelper.Translate takes
 * V20 drug JSON and copies the drug-level fields and its first ingredient into a DrugData, parsing
 * numeric text one field at a time. It returns that object as JSON. ParseDrugData builds a
 * NewDrugCfgV10Src from a LitJson node key by key, and ParseDrugDataFromCommonJson extracts such a
 * node from a LuaData.DrugData wrapper; its result fits ParseDrugData's input. NewModuleDrugCfgV10
 * wraps a V10 source, splitting its dependency codes on "|" once when constructed and parsing
 * amount and unit on each read.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
   /// <summary>
   /// 新药品配置文件的源对象
   /// </summary>
   internal class NewDrugCfgV10Src
   {
      /// <summary>
      /// 药品代号
      /// </summary>
      [JsonPropertyAttribute( "DrugABName" )]
      public string Code { get; internal set; }
      /// <summary>
      /// 药品名称。
      /// </summary>
      [JsonPropertyAttribute( "DrugName" )]
      public string Name { get; internal set; }
      /// <summary>
      /// 药品组成。
      /// </summary>
      [JsonPropertyAttribute( "Formula" )]
      public string Formula { get; internal set; }
      /// <summary>
      /// 药品组成依赖的药品代号。
      /// </summary>
      [JsonPropertyAttribute( "DependenceABName" )]
      public string DependenceCode { get; internal set; }
      /// <summary>
      /// 药品所属玻璃器皿的代号。
      /// </summary>
      [JsonPropertyAttribute( "InstrumentCode" )]
      public string ContainerCode { get; internal set; }
      /// <summary>
      /// 药品属性。
      /// </summary>
      [JsonPropertyAttribute( "UsedSubject" )]
      public string Classificate { get; internal set; }
      /// <summary>
      /// Amount and UnitType stay text; NewModuleDrugCfgV10 parses them when read.
      /// </summary>
      [JsonPropertyAttribute( "DrugAmount" )]
      public string Amount { get; internal set; }
      [JsonPropertyAttribute( "UnitType" )]
      public string UnitType { get; internal set; }
   }

   internal static class NewDrugCfgSrcHelper
   {
      #region ************************ Const Key Members ************************
      /// <summary>
      /// Key strings must match the JSON names exactly as spelled, including InstrumnetId and
      /// InstrumnetType.
      /// </summary>
      private const string KEY_DRUGNAME = "DrugName";
      private const string KEY_DRUGABNAME = "DrugABName";
      private const string KEY_FORMULA = "Formula";
      private const string KEY_CONCENTRATION = "Concentration";
      private const string KEY_USEDSUBJECT = "UsedSubject";
      private const string KEY_DRUGTYPE = "DrugType";
      private const string KEY_FLOWTYPE = "FlowType";
      private const string KEY_PUTINSTRUMENT = "PutInstrument";
      private const string KEY_INSTRUMENTID = "InstrumnetId";
      private const string KEY_INSTRUMENTCODE = "InstrumentCode";
      private const string KEY_DRUGID = "DrugId";
      private const string KEY_DRUGAMOUNT = "DrugAmount";
      private const string KEY_UNITTYPE = "UnitType";
      private const string KEY_ICONNAME = "IconName";
      private const string KEY_SOLEID = "SoleID";
      private const string KEY_DEPENDENCEID = "DependenceId";
      private const string KEY_DEPENDENCEABNAME = "DependenceABName";
      private const string KEY_INSTRUMENTTYPE = "InstrumnetType";
      private const string KEY_ISCLAMPED = "IsClamped";
      private const string KEY_LABELTYPE = "LabelType";
      private const string KEY_SUBDRUG = "SubDrug";
      private const string KEY_DRUGCREATETYPE = "DrugCreateType";
      private const string KEY_EXINFO = "ExInfo";


      /// <summary>
      /// Wrapper keys: ParseDrugDataFromCommonJson expects the drug node under LuaData, then
      /// DrugData.
      /// </summary>
      private const string CKeyLuaData = "LuaData";
      private const string CKeyDrugData = "DrugData";
      #endregion Const Key Members

      /// <summary>
      /// Returns an empty string, not null, for empty input, a null parse result, a missing or
      /// empty ingredient list, or an exception while mapping.
      /// </summary>
      public static string Translate( IVLabPlatContext context, string drugCfgV20 )
      {
         if ( string.IsNullOrEmpty( drugCfgV20 ) )
            return string.Empty;

         var drugCfg = Newtonsoft.Json.JsonConvert.DeserializeObject<NewDrugCfgV20Trick>( drugCfgV20 );
         if ( drugCfg == null )
            return string.Empty;

         if ( drugCfg.Ingredientes == null || drugCfg.Ingredientes.Count < 1 )
            return string.Empty;

         // Only the first ingredient is translated; any others are ignored.
         var item = drugCfg.Ingredientes[ 0 ];
         var dd = new DrugData();
         try
         {
            // Code, name and container code come from the drug level; every other field comes from
            // the ingredient.
            dd.DrugABName = drugCfg.Code;
            dd.DrugName = drugCfg.Name;
            dd.Formula = item.Formula;
            dd.DependenceABName = item.DependencyCode;
            // Each numeric text is parsed on its own. A failure is logged with the ingredient code
            // and leaves that DrugData field unassigned, so one bad value does not abort the rest.
            // A failed TryParse zeroes i, but the assignment is skipped.
            int i;
            if ( int.TryParse( item.ID, out i ) )
               dd.SoleID = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse SoleID in {0}.", item.Code );
            if ( int.TryParse( item.DrugId, out i ) )
               dd.DrugId = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse DrugId in {0}.", item.Code );
            dd.UsedSubject = item.Classificate;
            if ( int.TryParse( item.ContainerId, out i ) )
               dd.InstrumnetId = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse InstrumnetId in {0}.", item.Code );
            dd.InstrumentCode = drugCfg.ContainerCode;
            dd.PutInstrument = item.PutInstrument;
            if ( int.TryParse( item.ContainerType, out i ) )
               dd.InstrumnetType = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse InstrumnetType in {0}", item.Code );
            double d;
            // Concentration and DrugAmount are parsed as doubles with the current culture, so
            // "0.5" becomes 0.5 where the decimal separator is a dot.
            if ( double.TryParse( item.Concentration, out d ) )
               dd.Concentration = d;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse Concentration in {0}.", item.Code );
            if ( int.TryParse( item.DrugType, out i ) )
               dd.DrugType = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse DrugType in {0}.", item.Code );
            if ( int.TryParse( item.FlowType, out i ) )
               dd.FlowType = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse FlowType in {0}.", item.Code );
            if ( double.TryParse( item.Amount, out d ) )
               dd.DrugAmount = d;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse DrugAmount in {0}.", item.Code );
            if ( int.TryParse( item.UnitType, out i ) )
               dd.UnitType = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse UnitType in {0}.", item.Code );
            // The V20 ingredient has no icon field, so IconName is blanked.
            dd.IconName = string.Empty;
            dd.DependenceId = item.DependencyId;
            if ( int.TryParse( item.IsClamped, out i ) )
               dd.IsClamped = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse IsClamped in {0}.", item.Code );
            if ( int.TryParse( item.LabelType, out i ) )
               dd.LabelType = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse LabelType in {0}.", item.Code );
            dd.SubDrug = item.SubDrug;
            if ( int.TryParse( item.CreateType, out i ) )
               dd.DrugCreateType = i;
            else
               LogUtility.LogError( "[NewDrugCfgSrcHelper] Fail to Parse DrugCreateType in {0}", item.Code );
            dd.ExInfo = item.ExtraInfo;

            // When the data manager knows this drug code and the drug has metadata, that
            // metadata's name fills Name; DrugName keeps the configuration's own name.
            var drug = context.DataManager.GetDrugByCode( dd.DrugABName );
            if ( drug != null )
            {
               if ( drug.MetaData != null )
               {
                  dd.Name = drug.MetaData.Name;
               }
            }

            return JsonConvert.SerializeObject( dd );
         }
         catch ( Exception ex )
         {
            // Exceptions here, including from the data manager lookup, are logged with the drug
            // code and become an empty string.
            LogUtility.LogError( "[NewDrugCfgSrcHelper] Translate {0}'s ingredient exception: {1}", drugCfg.Code, ex.Message );
            return string.Empty;
         }
      }

      /// <summary>
      /// 解析数据为药品数据对象。
      /// </summary>
      internal static NewDrugCfgV10Src ParseDrugData( JsonData jsonData )
      {
         // Null input gives null; missing keys leave their properties null.
         if ( jsonData == null )
            return null;

         try
         {
            var dd = new NewDrugCfgV10Src();
            // The string casts throw for non-string values, which sends the whole parse to the
            // catch and returns null.
            if ( jsonData.ContainsKey( KEY_DRUGNAME ) )
               dd.Name = (string)jsonData[ KEY_DRUGNAME ];
            if ( jsonData.ContainsKey( KEY_DRUGABNAME ) )
               dd.Code = (string)jsonData[ KEY_DRUGABNAME ];
            if ( jsonData.ContainsKey( KEY_FORMULA ) )
               dd.Formula = (string)jsonData[ KEY_FORMULA ];
            if ( jsonData.ContainsKey( KEY_DEPENDENCEABNAME ) )
               dd.DependenceCode = (string)jsonData[ KEY_DEPENDENCEABNAME ];
            if ( jsonData.ContainsKey( KEY_INSTRUMENTCODE ) )
               dd.ContainerCode = (string)jsonData[ KEY_INSTRUMENTCODE ];
            if ( jsonData.ContainsKey( KEY_USEDSUBJECT ) )
               dd.Classificate = (string)jsonData[ KEY_USEDSUBJECT ];
            // Amount and UnitType use ToString instead, so numeric JSON values are accepted, e.g.
            // 25 becomes "25".
            if ( jsonData.ContainsKey( KEY_DRUGAMOUNT ) )
               dd.Amount = jsonData[ KEY_DRUGAMOUNT ].ToString();
            if ( jsonData.ContainsKey( KEY_UNITTYPE ))
               dd.UnitType = jsonData[ KEY_UNITTYPE ].ToString();

            return dd;
         }
         catch ( Exception ex )
         {
            // Failures are logged with the node's JSON text and return null.
            LogUtility.LogError( "[NewDrugCfgSrcHelper] parse {0} to drug data exception:{1}", jsonData.ToJson(), ex.Message );
            return null;
         }
      }

      /// <summary>
      /// Returns null for null input, a missing LuaData or DrugData key, or an exception, which is
      /// logged as a warning.
      /// </summary>
      internal static JsonData ParseDrugDataFromCommonJson( JsonData jsonData )
      {
         try
         {
            if ( jsonData == null )
               return null;

            if ( !jsonData.ContainsKey( CKeyLuaData ) )
               return null;

            var jLuaData = jsonData[ CKeyLuaData ];
            if ( !jLuaData.ContainsKey( CKeyDrugData ) )
               return null;

            var jDrugData = jLuaData[ CKeyDrugData ];
            // An array keeps only its first element.
            if ( jDrugData.IsArray )
               jDrugData = jDrugData[ 0 ];

            // A DrugData stored as JSON-encoded text is parsed again, so callers get a node rather
            // than a string; e.g. the text {"DrugName":"x"} becomes an object with the key
            // DrugName.
            if ( jDrugData.IsString )
               return JsonMapper.ToObject( jDrugData.ToString() );

            return jDrugData;
         }
         catch ( Exception ex )
         {
            LogUtility.LogWarning( "[NewDrugCfgSrcHelper] parse drug data from common json exception: {0}\r\n{1}", ex.Message, ex.StackTrace );
            return null;
         }
      }
   }

   /// <summary>
   /// 新的药品配置版本V10的读取类实现。
   /// </summary>
   internal class NewModuleDrugCfgV10 : NewModuleDrugCfg
   {
      #region Field Members
      private readonly NewDrugCfgV10Src srcCfg;
      /// <summary>
      /// Filled only in the constructor; DependentCodes returns this list itself, not a copy.
      /// </summary>
      private readonly List<string> dependentCodes = new List<string>();
      #endregion Field Members

      public NewModuleDrugCfgV10( NewDrugCfgV10Src srcCfg, string drugCfgStr )
         : base(drugCfgStr)
      {
         this.srcCfg = srcCfg;
         // An empty or missing DependenceCode leaves the list empty; otherwise
         // StringHelper.SplitStrings splits it on "|", and a null or empty result adds nothing.
         if ( !string.IsNullOrEmpty( srcCfg.DependenceCode ) )
         {
            var items = StringHelper.SplitStrings( srcCfg.DependenceCode, "|" );
            if ( items != null && items.Length > 0 )
               this.dependentCodes.AddRange( items );
         }
      }
      

      #region IDrugCfg

      public override string Code
      {
         get { return this.srcCfg.Code; }
      }

      public override string Name
      {
         get
         {
            return this.srcCfg.Name;
         }
      }

      public override string DisplayFormula
      {
         get { return this.srcCfg.Formula; }
      }

      public override string ContainerCode
      {
         get { return this.srcCfg.ContainerCode; }
      }

      public override ICollection<string> DependentCodes
      {
         get
         {
            return dependentCodes;
         }
      }

      #endregion IDrugCfg

      internal NewDrugCfgV10Src SrcCfg
      {
         get { return srcCfg; }
      }

      /// <summary>
      /// A missing UnitType gives 1, but a present, unparsable one gives 0 because TryParse zeroes
      /// its output: "" gives 1, "abc" gives 0 and "2" gives 2.
      /// </summary>
      internal override int UnitType
      {
         get
         {
            if ( !string.IsNullOrEmpty( srcCfg.UnitType ) )
            {
               int type = 0;
               int.TryParse( srcCfg.UnitType, out type );
               return type;
            }

            return 1;
         }
      }

      /// <summary>
      /// Missing and unparsable amounts both give 0, e.g. "12.5" gives 12.5 and "x" gives 0;
      /// parsing follows the current culture.
      /// </summary>
      internal override double Amount
      {
         get
         {
            if ( !string.IsNullOrEmpty( srcCfg.Amount ) )
            {
               double amount = 0;
               double.TryParse( srcCfg.Amount, out amount );
               return amount;
            }

            return 0;
         }
      }

   }
}
