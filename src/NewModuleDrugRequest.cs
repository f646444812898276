/*
 * Drug queries: a tag-and-keyword search, its paged form, and lookups by codes in the URL path.
 * Each one sends the configured language code along with the status and version parameters from
 * NewModuleRequest. ParseResponse picks the response class for the request's shape. Only the code
 * variants pass the requested codes on.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleDrugRequest : NewModuleRequest
    {
        public NewModuleDrugRequest(IVLabPlatContext context, ICollection<String> tags, String keyword, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Tags go into one "tag" value. If the joined text is empty, AddParam skips it. A null
            // keyword is still stored and sent as "key=".
            AddParam("tag", StringHelper.ConnectObjects(tags, ","));
            AddParam("key", keyword);
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleDrugResponse(context, respStatus, respText);
        }
    }

    public class NewModuleDrugPageRequest : NewModuleDrugRequest
    {
        public NewModuleDrugPageRequest(IVLabPlatContext context, ICollection<String> tags, String keyword, uint page, uint pageSize, int timeOut, int priority) : base(context, tags, keyword, timeOut, priority)
        {
            AddParam("page", page);
            AddParam("size", pageSize);
            // The base constructor already set "language". This call replaces it with the same
            // value, so one entry remains.
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleDrugPageResponse(context, respStatus, respText);
        }
    }

    public class NewModuleDrugCodesRequest : NewModuleRequest
    {
        public ICollection<String> RequestCodes { get; private set; }
        private readonly String drugCodesDesc;

        public NewModuleDrugCodesRequest(IVLabPlatContext context, ICollection<String> drugCodes, int timeOut, int priority) : base(context, timeOut, priority)
        {
            RequestCodes = drugCodes;
            drugCodesDesc = StringHelper.ConnectObjects(drugCodes, ",");
            // Added after the base constructor, so it sits alongside the status and version
            // parameters. The codes themselves go in the path, not the query.
            AddParam("language", context.Config.LanguageCode);
        }

        public override String RequestUrl
        {
            get
            {
                // An empty joined code text leaves out the "/codes" segment. Otherwise the codes
                // follow the API path after "/".
                return string.IsNullOrEmpty(drugCodesDesc)
                    ? string.Format("{0}{1}{2}", context.Service.NewServiceHost, ServiceAPI, RequestParameters)
                    : string.Format("{0}{1}/{2}{3}", context.Service.NewServiceHost, ServiceAPI, drugCodesDesc, RequestParameters);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleDrugCodesResponse(context, respStatus, respText, RequestCodes);
        }
    }

    public class NewModuleDrugCodeRequest : NewModuleDrugCodesRequest
    {
        /// <summary>
        /// Wraps the single code in a one-element array. Setting "language" again replaces the
        /// value the parent already stored.
        /// </summary>
        public NewModuleDrugCodeRequest(IVLabPlatContext context, String drugCode, int timeOut, int priority) : base(context, new[] { drugCode }, timeOut, priority)
        {
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleDrugCodeResponse(context, respStatus, respText, RequestCodes);
        }
    }
}
