/*
 * Adapts a NewDrugCfgV21Src to the NewModuleDrugCfg interface. Code, name, formula and container
 * come straight from the source record, and amount and unit are parsed from its DrugAttribute.
 * ToJson parses the raw config text kept by the base class into a LitJson object.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json.Linq;

namespace VLabPlatform
{
    internal class NewModuleDrugCfgV21 : NewModuleDrugCfg
    {
        readonly List<string> dependentCodes = new List<string>();
        private readonly NewDrugCfgV21Src srcCfg;

        public NewModuleDrugCfgV21(NewDrugCfgV21Src srcCfg, string drugCfgStr) :base(drugCfgStr)
        {
            this.srcCfg = srcCfg;
            // DependentCodes starts with exactly this one entry, taken from SolidCode as read.
            this.dependentCodes.Add(srcCfg.SolidCode);
        }

        public override string Code
        {
            get
            {
                return this.srcCfg.Code;
            }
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
            get
            {
                return this.srcCfg.DisplayFormula;
            }
        }

        public override string ContainerCode
        {
            get
            {
                return this.srcCfg.ContainerCode;
            }
        }

        public override ICollection<string> DependentCodes
        {
            get
            {
                return this.dependentCodes;
            }
        }

        public override object ToJson()
        {
            // Returns LitJson JsonData for non-empty text and an empty string otherwise;
            // NewModuleDrugMetaData.DrugInfo accepts either type. Text that is not valid JSON
            // makes JsonMapper.ToObject throw.
            if (!string.IsNullOrEmpty(DrugCfgStr))
            {
                return LitJson.JsonMapper.ToObject(DrugCfgStr);
            }
            return string.Empty;
        }


        internal override int UnitType
        {
            get
            {
                // A missing attribute or blank UnitType gives 1, and text that does not parse as
                // an integer gives 0.
                if (this.srcCfg.Attribute != null && !string.IsNullOrEmpty(this.srcCfg.Attribute.UnitType))
                {
                    int unitType = 0;
                    Int32.TryParse(this.srcCfg.Attribute.UnitType, out unitType);
                    return unitType;
                }
                return 1;
            }
        }

        internal override double Amount
        {
            get {
                // A missing attribute or blank DrugAmount gives 0, as does text that
                // Double.TryParse rejects under the current culture.
                if (this.srcCfg.Attribute != null && !string.IsNullOrEmpty(this.srcCfg.Attribute.DrugAmount))
                {
                    double doubleAmount = 0;
                    Double.TryParse(this.srcCfg.Attribute.DrugAmount, out doubleAmount);
                    return doubleAmount;
                }
                return 0;
            }
        }

        internal NewDrugCfgV21Src SrcCfg {
            get {
                return this.srcCfg;
            }
        }
    }
}
