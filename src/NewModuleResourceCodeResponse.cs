/*
 * Handles a reply holding one resource. The constructor deserializes it, passes it by ref with the
 * requested codes to the resource post-processor, raises the status if the resource is present and
 * refreshes the manager's cache. ResponseResult returns it through a lookup over a one-element
 * array.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class NewModuleResourceCodeResponse : NewModuleResponse
    {
        private readonly NewModuleResource resource = null;

        public override object ResponseResult
        {
            get
            {
                if (resource == null)
                {
                    return null;
                }

                // A missing NewLabDataManager, which is possible because the base property casts
                // with as, yields null here instead of throwing.
                if (DataManager != null)
                {
                    return DataManager.GetResources(new NewModuleResource[] { resource });
                }
                
                return null;
            }
        }

        public NewModuleResourceCodeResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {          
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    resource = JsonConvert.DeserializeObject<NewModuleResource>(respText);
                }

                //公共处理
                ResourcePostProcesser.PostProcess(ref resource, reqCodes);
                // This only raises the status; a null resource leaves the base value unchanged,
                // and the refresh below still receives it.
                ResponseStatus |= (resource != null);

                //更新数据
                DataManager.RefreshResource(resource);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleResourceCodeResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
