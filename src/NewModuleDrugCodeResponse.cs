/*
 * Handles a reply holding one drug. The constructor deserializes a single object, lets the drug
 * post-processor replace it by ref using the requested codes, records success and refreshes the
 * cache with it. ResponseResult wraps that one drug in a list to read it back.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleDrugCodeResponse : NewModuleResponse
    {
        private readonly NewModuleDrug drug = null;

        public override object ResponseResult
        {
            get
            {
                // A null drug returns null here instead of asking the manager to look up an empty
                // entry.
                if (null == drug)
                {
                    return null;
                }

                return DataManager.GetDrugs(new List<NewModuleDrug>() { drug });
            }
        }

        public NewModuleDrugCodeResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    drug = JsonConvert.DeserializeObject<NewModuleDrug>(respText);
                }

                //公共处理
                DrugPostProcesser.PostProcess(ref drug, reqCodes);

                // The status is raised before the refresh, so if RefreshDrug throws, success stays
                // recorded while the catch logs a warning.
                ResponseStatus |= (drug != null);

                DataManager.RefreshDrug(drug);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleDrugCodeResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
