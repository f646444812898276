/*
 * Parses a reply listing drugs for requested codes and passes the list and codes to the drug
 * post-processor with append off. It records success when the list exists and refreshes the data
 * manager's drug cache. ResponseResult asks the same manager for those drugs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleDrugCodesResponse : NewModuleResponse
    {
        private readonly List<NewModuleDrug> drugs = null;

        public override object ResponseResult
        {
            get { return DataManager.GetDrugs(drugs); }
        }

        public NewModuleDrugCodesResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    drugs = JsonConvert.DeserializeObject<List<NewModuleDrug>>(respText);
                }

                //公共处理
                DrugPostProcesser.PostProcess(drugs, reqCodes, false);

                // The status is set before the refresh, so if RefreshDrugs throws, the status
                // stays true while the catch logs a warning.
                ResponseStatus |= (drugs != null);

                DataManager.RefreshDrugs(drugs);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleDrugCodesResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
