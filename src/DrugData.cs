/*
 * Holds one drug's settings as public fields and builds them from three sources: a
 * ModuleDrugIngredient whose values are all strings (CopyFrom), a flat JSON object read with
 * LitJson (ToObject), or a wrapper document whose LuaData.DrugData node holds that object
 * (ParseFromString, then ParseFromJson, then ToObject). IsSame compares drugs on six fields,
 * either singly or as unordered arrays. The remaining static helpers split the pipe- and
 * ampersand-delimited DependenceId, DependenceABName and SubDrug texts into arrays. CopyFrom,
 * ToObject, ParseFromString and ParseFromJson catch exceptions and log them through LogUtility, so
 * their failures show up as zero fields, a partly filled object or null rather than as throws.
 */
using System;

namespace VLabPlatform
{
    [Obsolete]
	public class DrugData
	{
		/// <summary>
		/// JSON keys read by ToObject and named in CopyFrom's parse-failure logs; each string must
		/// match the source key exactly as spelled, including the InstrumnetId and InstrumnetType
		/// keys.
		/// </summary>
		private const string KEY_DRUGNAME 		 = "DrugName";
		private const string KEY_NAME	 		 = "Name";
		private const string KEY_DRUGABNAME 	 = "DrugABName";
		private const string KEY_FORMULA 		 = "Formula";
		private const string KEY_CONCENTRATION 	 = "Concentration";
		private const string KEY_USEDSUBJECT 	 = "UsedSubject";
		private const string KEY_DRUGTYPE 		 = "DrugType";
		private const string KEY_FLOWTYPE 		 = "FlowType";
		private const string KEY_PUTINSTRUMENT 	 = "PutInstrument";
		private const string KEY_INSTRUMENTID 	 = "InstrumnetId";
		private const string KEY_INSTRUMENTCODE	 = "InstrumentCode";
		private const string KEY_DRUGID			 = "DrugId";
		private const string KEY_DRUGAMOUNT 	 = "DrugAmount";
		private const string KEY_UNITTYPE 		 = "UnitType";
		private const string KEY_ICONNAME 		 = "IconName";
		private const string KEY_SOLEID 		 = "SoleID";
		private const string KEY_DEPENDENCEID	 = "DependenceId";
		private const string KEY_DEPENDENCEABNAME= "DependenceABName";
		private const string KEY_INSTRUMENTTYPE  = "InstrumnetType";
		private const string KEY_ISCLAMPED 		 = "IsClamped";
		private const string KEY_LABELTYPE 		 = "LabelType";
		private const string KEY_SUBDRUG 		 = "SubDrug";
        private const string KEY_DRUGCREATETYPE  = "DrugCreateType";
        private const string KEY_EXINFO          = "ExInfo";

        /// <summary>
        /// Keys of the wrapper object that ParseFromJson walks through; the drug sits at
        /// LuaData.DrugData.
        /// </summary>
        private const string CKeyLuaData         = "LuaData";
        private const string CKeyDrugData        = "DrugData";

        /// <summary>
        /// Public fields filled by the parsers below. A key absent from the JSON leaves its field
        /// at the type default, and a CopyFrom value that fails to parse leaves 0.
        /// </summary>
        public string Name; 
		public string DrugName;
		public string DrugABName;
		public string Formula;
		public double Concentration;
		public string UsedSubject;
		public int DrugType;
		public int FlowType;
		public string PutInstrument;
		public int InstrumnetId;
		public string InstrumentCode;
		public int DrugId;
		public double DrugAmount;
		public int UnitType;
		public string IconName;
		public int SoleID;
		public string DependenceId;
		public string DependenceABName;
		public int InstrumnetType;
		public int IsClamped;
		public int LabelType;
		public string SubDrug;
        public int DrugCreateType;
        public string ExInfo;
        
        /// <summary>
        /// Converts the all-string ingredient into typed fields, and returns null for a null
        /// ingredient. Strings are copied as they are, several under other names (DrugCode to
        /// DrugABName, DrugStoreId to DrugId, DrugTypeId to SoleID, SubSubject to UsedSubject), and
        /// IconName is set to an empty string.
        /// </summary>
        public static DrugData CopyFrom(ModuleDrugIngredient ingredient)
		{
		    if(ingredient == null)
                return null;
			
			DrugData drugData = new DrugData();

		    try
		    {
                drugData.DrugName = ingredient.DrugName;
                drugData.DrugABName = ingredient.DrugCode;
                drugData.Formula = ingredient.DrugFormula;
                drugData.UsedSubject = ingredient.SubSubject;
                drugData.PutInstrument = ingredient.PutInstrument;
                drugData.DependenceId = ingredient.DependencyId;
                drugData.DependenceABName = ingredient.DependencyCode;
                drugData.IconName = string.Empty;
                drugData.SubDrug = ingredient.SubDrug;
                drugData.ExInfo = ingredient.ExtraInfo;
			
                // TryParse sets the field to 0 when the text is null, empty or not a number. A bad
                // value therefore logs the drug code and key, and parsing goes on with the next
                // field; e.g. Concentration "abc" gives 0.0. double.TryParse uses the current
                // culture, so which decimal separator is accepted depends on it.
                if (!double.TryParse(ingredient.Concentration, out drugData.Concentration))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}", ingredient.DrugCode, KEY_CONCENTRATION);
                if (!int.TryParse(ingredient.DrugType, out drugData.DrugType))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}", ingredient.DrugCode, KEY_DRUGTYPE);
                if (!int.TryParse(ingredient.FlowType, out drugData.FlowType))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}", ingredient.DrugCode, KEY_FLOWTYPE);
                if (!int.TryParse(ingredient.InstrumnetId, out drugData.InstrumnetId))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}",ingredient.DrugCode, KEY_INSTRUMENTID);
                if(!int.TryParse(ingredient.DrugStoreId, out drugData.DrugId))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}",ingredient.DrugCode, KEY_DRUGID);
                if(!double.TryParse(ingredient.DrugAmount, out drugData.DrugAmount))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}",ingredient.DrugCode, KEY_DRUGAMOUNT);
                if(!int.TryParse(ingredient.UnitType, out drugData.UnitType))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}", ingredient.DrugCode, KEY_UNITTYPE);
                if (!int.TryParse(ingredient.DrugTypeId, out drugData.SoleID))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}", ingredient.DrugCode, KEY_SOLEID);
                if(!int.TryParse(ingredient.InstrumnetType, out drugData.InstrumnetType))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}", ingredient.DrugCode, KEY_INSTRUMENTTYPE);
                if(!int.TryParse(ingredient.IsClamped, out drugData.IsClamped))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}",ingredient.DrugCode, KEY_ISCLAMPED);
                if(!int.TryParse(ingredient.LabelType, out drugData.LabelType))
                    LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}",ingredient.DrugCode, KEY_LABELTYPE);
			    if (!int.TryParse(ingredient.DrugCreateType, out drugData.DrugCreateType))
			        LogUtility.LogError("[DrugData] Fail to Parse {1} in {0}", ingredient.DrugCode, KEY_DRUGCREATETYPE);
			
			    return drugData;
            }
		    catch (Exception e)
		    {
		        // Only an unexpected exception reaches this point. The object is still returned,
		        // holding whatever fields were assigned before the throw.
		        LogUtility.LogError("[DrugData] CopyFrom {0}'s ingredient exception: {1}", ingredient.DrugCode, e.Message);
                return drugData;
		    }
		}

		private bool FailToLog(bool result, string logMsg)
		{
			if(!result)
				LogUtility.LogError (logMsg);

			return result;
		}

        /// <summary>
        /// Treats two drugs as the same when SoleID, DrugAmount, UnitType, DependenceId, Formula
        /// and Concentration all match; every other field is ignored. Two nulls are equal, and one
        /// null is not. The doubles are compared exactly with ==, so 0.1 + 0.2 and 0.3 count as
        /// different.
        /// </summary>
        public static bool IsSame(DrugData first, DrugData second)
        {
            if (first == null && second == null)
                return true;

            if (first == null || second == null)
                return false;

            return first.SoleID == second.SoleID 
                && first.DrugAmount == second.DrugAmount 
                && first.UnitType == second.UnitType
                && first.DependenceId == second.DependenceId
                && first.Formula == second.Formula
                && first.Concentration == second.Concentration;
        }

        /// <summary>
        /// Compares arrays without regard to order. The lengths must match, and each element of
        /// first needs some IsSame partner in second. A partner may be matched more than once, so
        /// first {A, A, B} against second {A, B, B} returns true. The cost is up to length squared
        /// calls to IsSame.
        /// </summary>
        public static bool IsSame(DrugData[] first, DrugData[] second)
        {
            if (first == null && second == null)
                return true;

            if (first == null || second == null)
                return false;

            if (first.Length != second.Length)
                return false;

            foreach (var v1 in first)
            {
                bool found = false;
                foreach (var v2 in second)
                {
                    if (IsSame(v1, v2))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a flat JSON object into a new DrugData, setting only the keys that are present;
        /// absent keys leave defaults. Returns null for null or empty input and for any exception,
        /// which is logged together with the input text.
        /// </summary>
        public static DrugData ToObject(string drugInfo)
		{
		    if (!string.IsNullOrEmpty(drugInfo))
		    {
		        try
		        {
		            // LitJson's explicit casts need the node to hold that exact JSON type. So
		            // "DrugType": "3" or "Concentration": 1 throws, and the whole call returns
		            // null rather than a partial object.
		            var json = LitJson.JsonMapper.ToObject(drugInfo);
		            var data = new DrugData();
		            if (json.ContainsKey(DrugData.KEY_DRUGNAME))
		            {
		                data.DrugName = (string) json[KEY_DRUGNAME];
		            }
		            if (json.ContainsKey(DrugData.KEY_DRUGABNAME))
		            {
		                data.DrugABName = (string) json[KEY_DRUGABNAME];
		            }
		            if (json.ContainsKey(DrugData.KEY_FORMULA))
		            {
		                data.Formula = (string) json[KEY_FORMULA];
		            }
		            if (json.ContainsKey(DrugData.KEY_CONCENTRATION))
		            {
		                data.Concentration = (double) json[KEY_CONCENTRATION];
		            }
		            if (json.ContainsKey(DrugData.KEY_USEDSUBJECT))
		            {
		                data.UsedSubject = (string) json[KEY_USEDSUBJECT];
		            }
		            if (json.ContainsKey(DrugData.KEY_DRUGTYPE))
		            {
		                data.DrugType = (int) json[KEY_DRUGTYPE];
		            }
		            if (json.ContainsKey(DrugData.KEY_FLOWTYPE))
		            {
		                data.FlowType = (int) json[KEY_FLOWTYPE];
		            }
		            if (json.ContainsKey(DrugData.KEY_PUTINSTRUMENT))
		            {
		                data.PutInstrument = (string) json[KEY_PUTINSTRUMENT];
		            }
		            if (json.ContainsKey(DrugData.KEY_INSTRUMENTID))
		            {
		                data.InstrumnetId = (int) json[KEY_INSTRUMENTID];
		            }
		            if (json.ContainsKey(DrugData.KEY_INSTRUMENTCODE))
		            {
		                data.InstrumentCode = (string) json[KEY_INSTRUMENTCODE];
		            }
		            if (json.ContainsKey(DrugData.KEY_DRUGID))
		            {
		                data.DrugId = (int) json[KEY_DRUGID];
		            }
		            if (json.ContainsKey(DrugData.KEY_DRUGAMOUNT))
		            {
		                // The amount may be a JSON integer or a JSON double.
		                data.DrugAmount = json[KEY_DRUGAMOUNT].IsDouble ? (double) json[KEY_DRUGAMOUNT] : (int) json[KEY_DRUGAMOUNT];
		            }
		            if (json.ContainsKey(DrugData.KEY_UNITTYPE))
		            {
		                data.UnitType = (int) json[KEY_UNITTYPE];
		            }
		            if (json.ContainsKey(DrugData.KEY_ICONNAME))
		            {
		                data.IconName = (string) json[KEY_ICONNAME];
		            }
		            if (json.ContainsKey(DrugData.KEY_SOLEID))
		            {
		                data.SoleID = (int) json[KEY_SOLEID];
		            }
		            if (json.ContainsKey(DrugData.KEY_DEPENDENCEID))
		            {
		                // ToString accepts the id as either a JSON string or a number; e.g. 12
		                // becomes "12".
		                data.DependenceId = json[KEY_DEPENDENCEID].ToString();
		            }
		            if (json.ContainsKey(DrugData.KEY_DEPENDENCEABNAME))
		            {
		                data.DependenceABName = (string) json[KEY_DEPENDENCEABNAME];
		            }
		            if (json.ContainsKey(DrugData.KEY_INSTRUMENTTYPE))
		            {
		                data.InstrumnetType = (int) json[KEY_INSTRUMENTTYPE];
		            }
		            if (json.ContainsKey(DrugData.KEY_ISCLAMPED))
		            {
		                data.IsClamped = (int) json[KEY_ISCLAMPED];
		            }
		            if (json.ContainsKey(DrugData.KEY_LABELTYPE))
		            {
		                data.LabelType = (int) json[KEY_LABELTYPE];
		            }
		            if (json.ContainsKey(DrugData.KEY_SUBDRUG))
		            {
		                data.SubDrug = (string) json[KEY_SUBDRUG];
		            }
		            if (json.ContainsKey(DrugData.KEY_DRUGCREATETYPE))
		            {
		                data.DrugCreateType = (int) json[KEY_DRUGCREATETYPE];
		            }
		            if (json.ContainsKey(DrugData.KEY_EXINFO))
		            {
		                data.ExInfo = (string) json[KEY_EXINFO];
		            }

		            return data;
		        }
		        catch (System.Exception ex)
		        {
		            LogUtility.LogError("[DrugData] drugInfo[{0}] to object exception:{1}", drugInfo, ex.Message);
		        }
		    }

		    return null;
		}

        /// <summary>
        /// Parses the text into JsonData and hands it to ParseFromJson. Parse errors are logged as
        /// warnings and yield null.
        /// </summary>
        public static DrugData ParseFromString(string jsonStr)
        {
            try
            {
                LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(jsonStr);
                return ParseFromJson(jsonData);
            }
            catch (System.Exception e)
            {
                LogUtility.LogWarning("[DrugData] deserialize exception: {0}\r\n{1}", e.Message, e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Expects {"LuaData": {"DrugData": drug}} and returns null when jsonData is null or either
        /// key is missing.
        /// </summary>
        public static DrugData ParseFromJson(LitJson.JsonData jsonData)
        {
            try
            {
                if (null == jsonData)
                    return null;
                
                if (!jsonData.ContainsKey(CKeyLuaData))
                    return null;

                LitJson.JsonData luaDataJson = jsonData[CKeyLuaData];
                if (!luaDataJson.ContainsKey(CKeyDrugData))
                    return null;

                LitJson.JsonData drugData = luaDataJson[CKeyDrugData];
                // Only the first entry of an array is used. An empty array throws on the index and
                // ends in the catch, which returns null.
                if (drugData.IsArray)
                    drugData = drugData[0];

                DrugData model;
                // A string node holds the drug as embedded JSON text, which ToObject parses a
                // second time. An object node is serialized back to text with ToJson, so both
                // shapes go through the same ToObject path.
                if (drugData.IsString)
                    model = ToObject(drugData.ToString());
                else
                    model = ToObject(drugData.ToJson());

                // A drug without a DrugName is rejected with null. A null from ToObject also ends
                // as null, by way of the catch below.
                if (!string.IsNullOrEmpty(model.DrugName))
                    return model;
            }
            catch (System.Exception e)
            {
                LogUtility.LogWarning("[DrugData] deserialize exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Splits the DependenceId text on '|' into ints by delegating to StringHelper;
        /// ParseDependenceABName does the same for names.
        /// </summary>
        public static int[] ParseDependenceId(string dependenceId)
        {
            return StringHelper.SplitInts(dependenceId, "|");
        }

        public static string[] ParseDependenceABName(string dependenceABName)
        {
            return StringHelper.SplitStrings(dependenceABName, "|");
        }

	    /// <summary>
	    /// Parses one sub-drug entry of the form SubId:x|SubType:y|SubAmount:z, taking each value
	    /// by its position after stripping its prefix; e.g. "SubId:5|SubType:2|SubAmount:10" gives
	    /// 5, 2 and 10. With fewer than three parts it logs an error, sets all outputs to zero and
	    /// returns false. Extra parts are ignored.
	    /// </summary>
	    private static bool ParseSubDrug(string subDrug, out int subId, out int subType, out int subAmount)
        {
            var subParts = StringHelper.SplitStrings(subDrug, "|");
            if (subParts.Length < 3)
            {
                LogUtility.LogError("[DrugData] ParseSubDrug error:{0}", subDrug);
                subId = 0;
                subType = 0;
                subAmount = 0;
                return false;
            }

	        // intValue is reused for all three values. A failed TryParse sets it to 0, so that
	        // output becomes 0 and the method still returns true.
	        int intValue;
	        // Replace removes the prefix wherever it occurs and does not require it, so a bare "5"
	        // also parses as 5.
	        var strId = subParts[0].Replace("SubId:", "");
	        if(!int.TryParse(strId, out intValue))
            	LogUtility.LogError("[DrugData] ParseSubDrug SubId:{0}", strId);
	        subId = intValue;

	        var strSubType = subParts[1].Replace("SubType:", "");
	        if(!int.TryParse(strSubType, out intValue))
            	LogUtility.LogError("[DrugData] ParseSubDrug SubType:{0}", strSubType);
	        subType = intValue;

	        var strSubAmount = subParts[2].Replace("SubAmount:", "");
	        if(!int.TryParse(strSubAmount, out intValue))
            	LogUtility.LogError("[DrugData] ParseSubDrug SubAmount:{0}", strSubAmount);
	        subAmount = intValue;

            return true;
        }

        /// <summary>
        /// Splits on '&amp;' into entries and parses each with the single-entry overload, filling
        /// three parallel arrays at the same index. E.g.
        /// "SubId:1|SubType:0|SubAmount:2&amp;SubId:3|SubType:1|SubAmount:4" gives ids {1,3}, types
        /// {0,1} and amounts {2,4}.
        /// </summary>
        public static bool ParseSubDrug(string subDrug, out int[] subIds, out int[] subTypes, out int[] subAmounts)
        {
            var parts = StringHelper.SplitStrings(subDrug, "&");
            // With no entries, all three arrays are null and the method returns false.
            if (parts == null || parts.Length == 0)
            {
                subIds = null;
                subTypes = null;
                subAmounts = null;
                return false;
            }

            subIds = new int[parts.Length];
            subTypes = new int[parts.Length];
            subAmounts = new int[parts.Length];

            for (int i = 0; i < parts.Length; i++)
            {
                // A malformed entry leaves zeros at its index, and the method still returns true.
                ParseSubDrug(parts[i], out subIds[i], out subTypes[i], out subAmounts[i]);
            }

            return true;
        }
	}
}
