/*
 * Config requests that mirror the component ones: a plain list, a paged list, and lookups by one
 * or many codes in the URL path. Each ParseResponse picks the response class for its shape. The
 * code variants forward RequestCodes so the response can post-process against them.
 */
using System;

namespace VLabPlatform
{
    public class NewModuleConfigRequest : NewModuleRequest
    {
        public NewModuleConfigRequest(IVLabPlatContext context, int timeOut, int priority) : base(context, timeOut, priority)
        {

        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleConfigResponse(context, respStatus, respText);
        }
    }

    public class NewModuleConfigPageRequest : NewModuleConfigRequest
    {
        /// <summary>
        /// Adds "page" and "size" to the query. The base constructors have already added status and
        /// version limits.
        /// </summary>
        public NewModuleConfigPageRequest(IVLabPlatContext context, uint page, uint pageSize, int timeOut, int priority) : base(context, timeOut, priority)
        {
            AddParam("page", page);
            AddParam("size", pageSize);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleConfigPageResponse(context, respStatus, respText);
        }
    }

    public class NewModuleConfigCodesRequest : NewModuleRequest
    {
        public System.Collections.Generic.ICollection<String> RequestCodes { get; private set; }
        private readonly String configCodeDesc;

        public NewModuleConfigCodesRequest(IVLabPlatContext context, System.Collections.Generic.ICollection<String> configCodes, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Kept for ParseResponse, which passes the codes on to the response's post-processing.
            RequestCodes = configCodes;
            configCodeDesc = StringHelper.ConnectObjects(configCodes, ",");
        }

        /// <summary>
        /// Uses the same path rule as the other code lookups. Empty joined code text leaves out the
        /// "/codes" segment, so the URL is host, API path and query.
        /// </summary>
        public override String RequestUrl
        {
            get
            {
                return string.IsNullOrEmpty(configCodeDesc) ? string.Format("{0}{1}{2}", context.Service.NewServiceHost, ServiceAPI, RequestParameters) : string.Format("{0}{1}/{2}{3}", context.Service.NewServiceHost, ServiceAPI, configCodeDesc, RequestParameters);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleConfigCodesResponse(context, respStatus, respText, RequestCodes);
        }
    }

    public class NewModuleConfigCodeRequest : NewModuleConfigCodesRequest
    {
        /// <summary>
        /// Wraps the single code in a one-element array and reuses the parent's URL. This variant
        /// parses the body as one config object rather than a list, and its API path is looked up
        /// under its own type name.
        /// </summary>
        public NewModuleConfigCodeRequest(IVLabPlatContext context, String configCode, int timeOut, int priority) : base(context, new[] { configCode }, timeOut, priority)
        {

        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleConfigCodeResponse(context, respStatus, respText, RequestCodes);
        }
    }
}
