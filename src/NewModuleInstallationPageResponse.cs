/*
 * Parses a page of installations plus a total count. The constructor caches the page items in the
 * data manager, and ResponseResult combines the manager's installations with TotalCount into a
 * ModuleInstallationDataList.
 */
using System;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class NewModuleInstallationPageResponse : NewModuleResponse
    {
        private readonly NewModuleInstallationPageJson pageJson = null;

        public override object ResponseResult
        {
            get
            {
                // Returns null when the constructor returned early or the parse failed before
                // assigning the page.
                if (pageJson == null)
                {
                    return null;
                }

                var installations = DataManager.GetInstallations(pageJson.Items);
                return new ModuleInstallationDataList() { TotalCount = pageJson.TotalCount, Items = installations };
            }
        }

        public NewModuleInstallationPageResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            if (!CheckNeedDeserialize(respStatus, respText))
            {
                return;
            }

            try
            {
                pageJson = JsonConvert.DeserializeObject<NewModuleInstallationPageJson>(respText);

                ResponseStatus = true;

                // Items is read without a null check, so a null page ends in the catch with a
                // logged warning even though ResponseStatus was already set true.
                DataManager.RefreshInstallations(pageJson.Items);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleInstallationPageResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
