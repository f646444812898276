/*
 * Parses a resource list fetched without requested codes and runs the resource post-processor with
 * append set. It raises the status for a non-null list and refreshes the resource cache, and
 * ResponseResult reads the resources back through the NewLabDataManager.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleResourcesResponse : NewModuleResponse
    {
        private readonly List<NewModuleResource> resources = null;

        public override object ResponseResult
        {
            // There is no manager check, so a context without a NewLabDataManager makes this
            // getter throw.
            get { return DataManager.GetResources(resources); }
        }

        public NewModuleResourcesResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    resources = JsonConvert.DeserializeObject<List<NewModuleResource>>(respText);
                }

                //公共处理
                ResourcePostProcesser.PostProcess(resources, null, true);

                ResponseStatus |= (resources != null);

                DataManager.RefreshResources(resources);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleResourcesResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
