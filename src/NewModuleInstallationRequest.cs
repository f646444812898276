/*
 * Installation queries: a tag-and-keyword search, its paged form, and lookups by one or many codes
 * in the URL path. Each one carries the configured language code. Unlike the other code lookups
 * here, the installation code requests keep no code list. Their ParseResponse passes only the
 * status and body to the response.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleInstallationRequest : NewModuleRequest
    {
        public NewModuleInstallationRequest(IVLabPlatContext context, ICollection<string> tags, String keyword, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // The joined tags become one "tag" value, skipped when the joined text is empty. A
            // null keyword is stored and sent as "key=".
            AddParam("tag", StringHelper.ConnectObjects(tags, ","));
            AddParam("key", keyword);
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleInstallationResponse(context, respStatus, respText);
        }
    }

    public class NewModuleInstallationPageRequest : NewModuleInstallationRequest
    {
        public NewModuleInstallationPageRequest(IVLabPlatContext context, ICollection<string> tags, String keyword, uint page, uint pageSize, int timeOut, int priority) : base(context, tags, keyword, timeOut, priority)
        {
            // Adds "page" and "size". Re-adding "language" overwrites the entry the base
            // constructor created, leaving one.
            AddParam("page", page);
            AddParam("size", pageSize);
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleInstallationPageResponse(context, respStatus, respText);
        }
    }

    public class NewModuleInstallationCodeRequest : NewModuleInstallationCodesRequest
    {
        /// <summary>
        /// Wraps the single code in a one-element array. The parent builds the URL, and this class
        /// parses a single-item response.
        /// </summary>
        public NewModuleInstallationCodeRequest(IVLabPlatContext context, String installCode, int timeOut, int priority) : base(context, new[] { installCode }, timeOut, priority)
        {
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleInstallationCodeResponse(context, respStatus, respText);
        }
    }

    public class NewModuleInstallationCodesRequest : NewModuleRequest
    {
        private readonly String installCodesDesc;

        public NewModuleInstallationCodesRequest(IVLabPlatContext context, ICollection<String> installCodes, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Only the joined text is kept. It is used for the URL path, and no codes are passed
            // to the response.
            installCodesDesc = StringHelper.ConnectObjects(installCodes, ",");
            AddParam("language", context.Config.LanguageCode);
        }

        public override String RequestUrl
        {
            get
            {
                // An empty joined code text leaves the "/codes" segment out. Otherwise "/" and the
                // code text go between the API path and the query.
                return string.IsNullOrEmpty(installCodesDesc)
                    ? string.Format("{0}{1}{2}", context.Service.NewServiceHost, 
                        ServiceAPI, RequestParameters)
                    : string.Format("{0}{1}/{2}{3}", context.Service.NewServiceHost, 
                        ServiceAPI, installCodesDesc, RequestParameters);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleInstallationCodesResponse(context, respStatus, respText);
        }
    }
}
