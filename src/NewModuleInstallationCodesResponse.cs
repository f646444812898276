/*
 * Parses installations for requested codes straight into the data manager. It returns early when
 * no deserializing is needed; otherwise it parses with Json.NET, sets the success flag and
 * refreshes the cache, logging any exception as a warning.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleInstallationCodesResponse : NewModuleResponse
    {
        private readonly List<NewModuleInstallation> installations = null;

        public override object ResponseResult
        {
            get
            {
                // Neither the list nor DataManager is checked, so a null manager makes this getter
                // throw.
                return DataManager.GetInstallations(installations);
            }
        }

        public NewModuleInstallationCodesResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            if (!CheckNeedDeserialize(respStatus, respText))
            {
                return;
            }

            try
            {
                installations = JsonConvert.DeserializeObject<List<NewModuleInstallation>>(respText);

                // The status is set before the refresh, so an exception from RefreshInstallations
                // leaves it true.
                ResponseStatus = true;

                DataManager.RefreshInstallations(installations);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleInstallationCodesResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
