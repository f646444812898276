/*
 * Turns a component-by-codes reply into a component list. The constructor deserializes with
 * Json.NET when CheckNeedDeserialize allows it, passes the list and the requested codes to the
 * component post-processor, records success, and pushes the list into the NewLabDataManager cache.
 * ResponseResult later reads the components back through the same manager.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleComponentCodesResponse : NewModuleResponse
    {
        private readonly List<NewModuleComponent> components = null;

        public override object ResponseResult
        {
            get { return DataManager.GetComponents(components); }
        }

        public NewModuleComponentCodesResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    components = JsonConvert.DeserializeObject<List<NewModuleComponent>>(respText);
                }

                //公共处理
                ComponenetPostProcesser.PostProcess(components, reqCodes, false);

                // The OR can only raise the status, so a null list leaves whatever value the base
                // set.
                ResponseStatus |= (components != null);

                DataManager.RefreshComponents(components);
            }
            catch (Exception e)
            {
                // Any failure, including a null DataManager on the refresh, is logged as a
                // warning, and the object still finishes construction.
                LogUtility.LogWarning("[NewModuleComponentCodesResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
