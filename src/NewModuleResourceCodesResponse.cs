/*
 * Parses resources for a set of requested codes and runs the resource post-processor with those
 * codes and append off. It records success when the list exists and refreshes the resource cache,
 * and ResponseResult fetches the resources from the data manager.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleResourceCodesResponse : NewModuleResponse
    {
        private readonly List<NewModuleResource> resources = null;

        public override object ResponseResult
        {
            // Without null checks, a missing NewLabDataManager makes this getter throw, and a null
            // list is passed to GetResources as it is.
            get { return DataManager.GetResources(resources); }
        }

        public NewModuleResourceCodesResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    resources = JsonConvert.DeserializeObject<List<NewModuleResource>>(respText);
                }

                //公共处理
                ResourcePostProcesser.PostProcess(resources, reqCodes, false);
                // The status is raised only for a non-null list and is never cleared here.
                ResponseStatus |= (resources != null);

                //更新数据
                DataManager.RefreshResources(resources);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleResourceCodesResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
