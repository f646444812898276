/*
 * Parses a plain drug list fetched without requested codes and runs the drug post-processor with
 * the append flag set. It records success when the list exists and refreshes the drug cache, and
 * ResponseResult reads those drugs back from the data manager.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleDrugResponse:NewModuleResponse
    {
        private readonly List<NewModuleDrug> drugs= null;

        public override object ResponseResult
        {
            get { return DataManager.GetDrugs(drugs); }
        }

        public NewModuleDrugResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {                   
                    drugs = JsonConvert.DeserializeObject<List<NewModuleDrug>>(respText);
                }

                //公共处理
                DrugPostProcesser.PostProcess(drugs, null, true);

                // An empty deserialized list still counts as success; only a null list leaves the
                // status unchanged.
                ResponseStatus |= (drugs != null);

                DataManager.RefreshDrugs(drugs);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleDrugResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
