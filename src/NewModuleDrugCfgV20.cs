/*
 * Adapts a NewDrugCfgV20Src to the NewModuleDrugCfg interface. The constructor gathers dependency
 * codes from every ingredient once. Formula, unit type and amount are read from the first
 * ingredient only, and each falls back to a default when the list is null or empty or the field is
 * blank. ToJson hands the raw config text given to the base constructor to
 * NewDrugCfgSrcHelper.Translate.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    internal class NewModuleDrugCfgV20 : NewModuleDrugCfg
    {
        readonly List<string> dependentCodes = new List<string>();
        private readonly NewDrugCfgV20Src srcCfg;
        internal IVLabPlatContext context;

        public NewModuleDrugCfgV20(IVLabPlatContext context, NewDrugCfgV20Src srcCfg,string drugCfgStr) :base(drugCfgStr)
        {
            this.context = context;
            this.srcCfg = srcCfg;
            if (srcCfg.Ingredientes != null)
            {
                foreach (var item in srcCfg.Ingredientes)
                {
                    // Whatever SplitStrings returns for each ingredient is appended in ingredient
                    // order, and duplicates are not removed.
                    var tempStrs = StringHelper.SplitStrings(item.DependencyCode, "|");
                    if (tempStrs != null && tempStrs.Length > 0)
                    {
                        this.dependentCodes.AddRange(tempStrs);
                    }
                }
            }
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
                if (this.srcCfg.Ingredientes != null && this.srcCfg.Ingredientes.Count > 0)
                {
                    return this.srcCfg.Ingredientes[0].Formula;
                }
                return string.Empty;
               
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
            return NewDrugCfgSrcHelper.Translate(context, DrugCfgStr);
        }

        internal override int UnitType
        {
            get
            {
                // An absent or blank UnitType gives 1, and text that fails to parse gives 0; e.g.
                // "2" gives 2 and "g" gives 0.
                if (this.srcCfg.Ingredientes != null && this.srcCfg.Ingredientes.Count >0 
                    && !string.IsNullOrEmpty(this.srcCfg.Ingredientes[0].UnitType))
                {
                    int unitType = 0;
                    Int32.TryParse(this.srcCfg.Ingredientes[0].UnitType, out unitType);
                    return unitType;
                }
                return 1;
            }
        }

        internal override double Amount
        {
            get {
                // Parsed with Double.TryParse under the current culture. Missing or blank text
                // gives 0, as does text that fails to parse.
                if (this.srcCfg.Ingredientes != null && this.srcCfg.Ingredientes.Count > 0
                    && !string.IsNullOrEmpty(this.srcCfg.Ingredientes[0].Amount))
                {
                    double doubleAmount= 0;
                    Double.TryParse(this.srcCfg.Ingredientes[0].Amount, out doubleAmount);
                    return doubleAmount;
                }
                return 0;}
        }

        internal NewDrugCfgV20Src SrcCfg {
            get {
                return this.srcCfg;
            }
        }
    }
}
