/*
 * Parses a version reply covering several resource codes, with the same steps as the plain codes
 * response: Json.NET parse, post-processing with the requested codes, status from a non-null list,
 * then a cache refresh. Its ResponseResult also returns null when the list or the manager is
 * missing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleResourceCodesVersionResponse : NewModuleResponse
    {
        private readonly List<NewModuleResource> resources = null;

        public override object ResponseResult
        {
            get
            {
                // Returns null when the reply did not deserialize, so callers never receive a
                // lookup over an absent list.
                if (resources == null)
                {
                    return null;
                }

                // DataManager comes from an as-cast in the base, so this guard covers contexts
                // holding another manager type.
                if (DataManager == null)
                {
                    return null;
                }

                return DataManager.GetResources(resources);
            }
        }

        public NewModuleResourceCodesVersionResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    resources = JsonConvert.DeserializeObject<List<NewModuleResource>>(respText);
                }

                //公共处理
                ResourcePostProcesser.PostProcess(resources, reqCodes, false);
                // The status is raised before the refresh, so a failing RefreshResources still
                // leaves it true, with the error logged as a warning.
                ResponseStatus |= (resources != null);

                //更新数据
                DataManager.RefreshResources(resources);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleResourceCodesVersionResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
