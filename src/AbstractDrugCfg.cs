/*
 * Describes one drug configuration and builds it from JSON. Parse reads the optional ModelVersion
 * field and picks a version-specific subclass. ParseFromLuaData first reshapes a common JSON
 * layout and then goes through the same Parse. Each result keeps the JSON text it was built from,
 * so ToJson can hand it back. IsSame compares configurations by code, unit type and amount, and
 * ToDrugData maps configurations onto the obsolete DrugData shape. Every parse path logs an error
 * and returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public abstract class AbstractDrugCfg
    {
        /// <summary>
        /// JSON field name whose value selects the parse path in Parse(JsonData).
        /// </summary>
        internal const string KeyModelVersion = "ModelVersion";
        
        public abstract string Code { get; }
        public abstract string Name { get; }
        public abstract string DisplayFormula { get; }
        public abstract string ContainerCode { get; }
        public abstract ICollection<string> DependentCodes { get; }


        internal abstract int UnitType { get; }
        internal abstract double Amount { get; }

        public static AbstractDrugCfg Parse(string drugStr)
        {
            // Null or empty text counts as no configuration and returns null without logging
            // anything.
            if (string.IsNullOrEmpty(drugStr))
                return null;

            try
            {
                // JSON syntax errors thrown by JsonMapper land in the catch below, so callers see
                // null rather than an exception.
                return Parse(JsonMapper.ToObject(drugStr));
            }
            catch (Exception ex)
            {
                LogUtility.LogError("[AbstractDrugCfg] Parse exception: {0}\r\n{1}", ex.Message, ex.StackTrace);
                return null;
            }
        }

        public static AbstractDrugCfg Parse(JsonData drugJd)
        {
            try
            {
                if (drugJd == null)
                    return null;

                // A missing ModelVersion counts as 1.0.0. An unreadable value makes the Version
                // constructor throw, and the catch turns that into a logged null.
                Version modelVersion = new Version("1.0.0");
                if (drugJd.ContainsKey(KeyModelVersion))
                    modelVersion = new Version((string)drugJd[KeyModelVersion]);

                // The data is serialized again here so the chosen subclass can store it for
                // ToJson, and so the 2.1 path can hand it to Newtonsoft.Json.
                string drugStr = drugJd.ToJson();

                // System.Version compares component by component, so "2.1" and "3.0" take this
                // branch, while "2.0.5" or the 1.0.0 default take the older path.
                if (modelVersion >= new Version("2.1"))
                {
                    NewDrugCfgV21Src drugCfg = JsonConvert.DeserializeObject<NewDrugCfgV21Src>
                    (drugStr);
                    // A null from deserializing gives a null result, not an empty configuration.
                    if (drugCfg != null)
                        return new NewModuleDrugCfgV21(drugCfg, drugStr);
                    else
                        return null;
                }
                else
                {
                    // Older models are read field by field from the JsonData by the helper, not
                    // through Newtonsoft.Json.
                    NewDrugCfgV10Src drugCfg = NewDrugCfgSrcHelper.ParseDrugData(drugJd);
                    if (drugCfg != null)
                        return new NewModuleDrugCfgV10(drugCfg, drugStr);
                    else
                        return null;
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError("[AbstractDrugCfg] Parse exception: {0}\r\n{1}", ex.Message, ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Unlike Parse(string), this converts the data with ParseDrugDataFromCommonJson before
        /// Parse(JsonData) sees it, so the ModelVersion check runs on the converted data.
        /// </summary>
        public static AbstractDrugCfg ParseFromLuaData(string jsonStr)
        {
            if (string.IsNullOrEmpty(jsonStr))
                return null;

            try
            {
                JsonData drugJd = JsonMapper.ToObject(jsonStr);
                if (drugJd == null)
                    return null;

                return Parse(NewDrugCfgSrcHelper.ParseDrugDataFromCommonJson(drugJd));
            }
            catch (Exception ex)
            {
                LogUtility.LogError("[AbstractDrugCfg] ParseFromLuaData exception: {0}\r\n{1}", ex.Message, ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Two nulls count as the same and one null as different. Otherwise Code, UnitType and
        /// Amount must all match, with Amount compared as exact doubles, so 0.1 + 0.2 and 0.3
        /// differ.
        /// </summary>
        public static bool IsSame(AbstractDrugCfg first, AbstractDrugCfg second)
        {
            if (first == null && second == null)
                return true;
            if (first == null || second == null)
                return false;

            return first.Code == second.Code && first.UnitType == second.UnitType && first.Amount == second.Amount;
        }

        /// <summary>
        /// Treats the arrays as unordered: the lengths must be equal, and every element of first
        /// needs an IsSame partner somewhere in second. A partner is not used up once matched, so
        /// [A, A] and [A, B] also compare equal.
        /// </summary>
        public static bool IsSame(AbstractDrugCfg[] first, AbstractDrugCfg[] second)
        {
            if (first == null && second == null)
                return true;
            if (first == null || second == null)
                return false;

            if (first.Length != second.Length)
                return false;

            // Each element of first is checked against the whole of second, so the cost grows with
            // the product of the two lengths.
            foreach (AbstractDrugCfg firstIt in first)
            {
                bool isInSecond = false;
                foreach (AbstractDrugCfg secondIt in second)
                {
                    if (IsSame(firstIt, secondIt))
                    {
                        isInSecond = true;
                        break;
                    }
                }
                if (!isInSecond)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps by runtime type. V10 fills every DrugData field it has, and V20 fills only code,
        /// name and container. V21 yields null with an error logged, and any other subtype yields
        /// null silently.
        /// </summary>
        [Obsolete]
        internal DrugData ToDrugData()
        {
            if (this is NewModuleDrugCfgV10)
            {
                NewModuleDrugCfgV10 v10 = this as NewModuleDrugCfgV10;
                DrugData dataV20 = new DrugData()
                {
                    DrugABName = v10.SrcCfg.Code,
                    DrugName = v10.SrcCfg.Name,
                    Formula = v10.SrcCfg.Formula,
                    DependenceABName = v10.SrcCfg.DependenceCode,
                    InstrumentCode = v10.SrcCfg.ContainerCode,
                    UsedSubject = v10.SrcCfg.Classificate,
                };
                // Amount stays 0.0 when the text is missing or not a number, because TryParse
                // writes 0 on failure.
                double amount = 0.0;
                double.TryParse(v10.SrcCfg.Amount, out amount);
                dataV20.DrugAmount = amount;
                // A missing or unparsable UnitType becomes the default of 1.
                int unitType;
                if (!int.TryParse(v10.SrcCfg.UnitType, out unitType))
                {
                    unitType = 1;
                }
                dataV20.UnitType = unitType;

                return dataV20;
            }
            else if (this is NewModuleDrugCfgV20)
            {
                NewModuleDrugCfgV20 v20 = this as NewModuleDrugCfgV20;
                DrugData dataV20 = new DrugData();
                dataV20.DrugABName = v20.SrcCfg.Code;
                dataV20.DrugName = v20.SrcCfg.Name;
                dataV20.InstrumentCode = v20.SrcCfg.ContainerCode;

                return dataV20;
            }
            else if (this is NewModuleDrugCfgV21)
            {
                LogUtility.LogError("[AbstractDrugCfg] DrugData is obsoleted, please use new drug data - AbstractDrugCfg");
                return null;
            }

            return null;
        }

        /// <summary>
        /// Subclasses pass in the JSON they were built from, and it is stored unchanged.
        /// </summary>
        public AbstractDrugCfg(string drugCfgStr)
        {
            DrugCfgStr = drugCfgStr;
        }

        /// <summary>
        /// Returns the stored string itself, not a parsed object. For objects built by
        /// Parse(JsonData), this is the text produced by LitJson's ToJson, not the caller's
        /// original string.
        /// </summary>
        public virtual object ToJson()
        {
            return DrugCfgStr;
        }

        internal string DrugCfgStr { get; set; } // 仅供内部使用，用于 ToJson
    }
}
