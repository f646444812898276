/*
 * Component requests: by type, by type with paging, and by one or more codes placed in the URL
 * path. Each ParseResponse hands the body to the response class of the same shape. The code
 * variants also pass the requested codes on to the response.
 */
using System;

namespace VLabPlatform
{
    public class NewModuleComponentRequest : NewModuleRequest
    {
        public NewModuleComponentRequest(IVLabPlatContext context, String compType, int timeOut, int priority) : base(context, timeOut, priority)
        {
            AddParam("type", compType);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleComponentResponse(context, respStatus, respText);
        }
    }

    /// <summary>
    /// Adds "page" and "size" to the type query. The base constructors have already added status,
    /// version limits and "type".
    /// </summary>
    public class NewModuleComponentPageRequest : NewModuleComponentRequest
    {
        public NewModuleComponentPageRequest(IVLabPlatContext context, String compType, uint pageIndex, uint pageSize, int timeOut, int priority) : base(context, compType, timeOut, priority)
        {
            AddParam("page", pageIndex);
            AddParam("size", pageSize);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            // Passes along the type stored by the base constructor under "type", or null when none was stored.
            return new NewModuleComponentPageResponse(context, paramDict.ContainsKey("type") ? paramDict["type"] as string : null, respStatus, respText);
        }
    }

    public class NewModuleComponentCodeRequest : NewModuleComponentCodesRequest
    {
        /// <summary>
        /// Wraps the single code in a one-element array and reuses the parent's URL. Because
        /// ServiceAPI is looked up by runtime type name, this class gets its own API path entry.
        /// </summary>
        public NewModuleComponentCodeRequest(IVLabPlatContext context, String compCode, int timeOut, int priority) : base(context, new[] { compCode }, timeOut, priority)
        {
            
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleComponentCodeResponse(context, respStatus, respText, RequestCodes);
        }
    }

    /// <summary>
    /// Looks up components by code, putting the codes in the URL path rather than in the query
    /// string.
    /// </summary>
    public class NewModuleComponentCodesRequest : NewModuleRequest
    {
        public System.Collections.Generic.ICollection<String> RequestCodes { get; private set; }
        private readonly String compCodesDesc;

        public NewModuleComponentCodesRequest(IVLabPlatContext context, System.Collections.Generic.ICollection<String> compCodes, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Kept so ParseResponse can pass the requested codes on to the response's
            // post-processing.
            RequestCodes = compCodes;
            compCodesDesc = StringHelper.ConnectObjects(compCodes, ",");
        }

        /// <summary>
        /// When the joined code text is empty, the URL is host, API path and query. Otherwise "/"
        /// and the code text sit between the API path and the query.
        /// </summary>
        public override String RequestUrl
        {
            get
            {
                return string.IsNullOrEmpty(compCodesDesc)
                    ? string.Format("{0}{1}{2}", context.Service.NewServiceHost, ServiceAPI, RequestParameters)
                    : string.Format("{0}{1}/{2}{3}", context.Service.NewServiceHost, ServiceAPI, compCodesDesc, RequestParameters);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleComponentCodesResponse(context, respStatus, respText, RequestCodes);
        }
    }
}
