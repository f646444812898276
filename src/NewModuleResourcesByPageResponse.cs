/*
 * Parses a page of resources with its server total, then post-processes and caches the items.
 * Through ResponseResult it pairs the cached resources with TotalCount in a
 * ModuleResourceDataList.
 */
using Newtonsoft.Json;
using System;

namespace VLabPlatform
{
    public class NewModuleResourcesByPageResponse : NewModuleResponse
    {
        private readonly NewModuleResourcePageJson pageJson = null;

        public override object ResponseResult
        {
            // Null when the page did not parse or the context has no new data manager; otherwise
            // the cached items plus the server total.
            get
            {
                if (null == pageJson || DataManager == null)
                {
                    return null;
                }

                var resources = DataManager.GetResources(pageJson.Items);
                return new ModuleResourceDataList() { TotalCount = pageJson.TotalCount, Items = resources };
            }
        }

        public NewModuleResourcesByPageResponse(IVLabPlatContext context, bool respStatus, string respText):base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    // When CheckNeedDeserialize declines or the body is a literal null, pageJson
                    // stays null, and the Items reads below then throw.
                    pageJson = JsonConvert.DeserializeObject<NewModuleResourcePageJson>(respText);
                }

                //公共处理
                ResourcePostProcesser.PostProcess(pageJson.Items, null, false);
                
                // Execution reaches this line only with a non-null page, because pageJson.Items
                // was read just above; otherwise the catch has already logged a warning and the
                // status is unchanged.
                ResponseStatus |= (pageJson != null);

                // The status is set before the refresh, so a failing refresh keeps success raised.
                DataManager.RefreshResources(pageJson.Items);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleResourcesByPageResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
