/*
 * Handles a reply holding one installation. It runs no post-processing and returns before the try
 * when CheckNeedDeserialize declines, so the field stays null and the status untouched.
 * ResponseResult wraps the installation in a one-item list for the manager lookup.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleInstallationCodeResponse : NewModuleResponse
    {
        private readonly NewModuleInstallation installation = null;

        public override object ResponseResult
        {
            get
            {
                if (installation == null)
                {
                    return null;
                }

                return DataManager.GetInstallations(new List<NewModuleInstallation>() { installation });
            }
        }

        public NewModuleInstallationCodeResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            if (!CheckNeedDeserialize(respStatus, respText))
            {
                return;
            }

            try
            {
                installation = JsonConvert.DeserializeObject<NewModuleInstallation>(respText);

                // The status is assigned outright after deserializing, so even a null result from
                // a literal null body counts as success and is passed on to RefreshInstallation.
                ResponseStatus = true;

                DataManager.RefreshInstallation(installation);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleInstallationCodeResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
