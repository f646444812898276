/*
 * Parses an installation list fetched without codes. It returns early when no deserializing is
 * needed; otherwise it parses with Json.NET, marks success and refreshes the installation cache,
 * and ResponseResult reads the installations back.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleInstallationResponse : NewModuleResponse
    {
        private readonly List<NewModuleInstallation> installations = null;

        public override object ResponseResult
        {
            get { return DataManager.GetInstallations(installations); }
        }

        public NewModuleInstallationResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            if (!CheckNeedDeserialize(respStatus, respText))
            {
                return;
            }

            try
            {
                installations = JsonConvert.DeserializeObject<List<NewModuleInstallation>>(respText);

                // The status is written before the refresh, so a failing RefreshInstallations
                // still leaves success set, with the error logged as a warning.
                ResponseStatus = true;

                DataManager.RefreshInstallations(installations);
            }
            catch(Exception e)
            {
                LogUtility.LogWarning("[NewModuleInstallationResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
