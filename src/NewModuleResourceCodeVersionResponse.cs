/*
 * Handles a version query for one resource code. The single requested code is wrapped in an array
 * for the resource post-processor, the parsed resource raises the status and is refreshed into the
 * cache, and ResponseResult looks it up again by its Code.
 */
using System;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class NewModuleResourceCodeVersionResponse : NewModuleResponse
    {
        private readonly NewModuleResource resource = null;

        public override object ResponseResult
        {
            get
            {
                // Returns null when the reply did not deserialize; there is then no Code to look
                // up.
                if (resource == null)
                {
                    return null;
                }

                if (DataManager == null)
                {
                    return null;
                }

                // The lookup uses the parsed resource's Code, not the requested code, so the
                // result is whatever the manager holds for that Code after the refresh.
                return DataManager.GetResourceByCode(resource.Code);
            }
        }

        public NewModuleResourceCodeVersionResponse(IVLabPlatContext context, bool respStatus, string respText, string reqCode) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    resource = JsonConvert.DeserializeObject<NewModuleResource>(respText);
                }

                //公共处理
                ResourcePostProcesser.PostProcess(ref resource, new string[] { reqCode });
                // The status is raised before the refresh, so a failing RefreshResource keeps
                // success recorded, with the error logged as a warning.
                ResponseStatus |= (resource != null);

                //更新数据
                DataManager.RefreshResource(resource);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleResourceCodeVersionResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
