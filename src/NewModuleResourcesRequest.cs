/*
 * Resource requests that add the platform code and the configured quality. The variants are: by
 * type, by type with paging, by codes in the URL path, by one code and version in the path, and by
 * a list of code/version pairs sent as a JSON body. ParseResponse builds the matching response.
 * Every variant except by-type passes on the requested codes, or the single code, so the response
 * can match them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class NewModuleResourcesRequest : NewModuleRequest
    {
        public NewModuleResourcesRequest(IVLabPlatContext context, string resType, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // The platform code comes from PlatformInfo and the quality from the context config.
            // Both are sent with the status and version parameters.
            AddParam("platform", PlatformInfo.NewModulePlatformCode);
            AddParam("type", resType);
            AddParam("quality", context.Config.ResourceQuality);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleResourcesResponse(context, respStatus, respText);
        }
    }

    public class NewModuleResourcesByPageRequest : NewModuleResourcesRequest
    {
        public NewModuleResourcesByPageRequest(IVLabPlatContext context, string resType, uint pageIndex, uint pageSize, int timeOut, int priority) : base(context, resType, timeOut, priority)
        {
            // Adds "page" and "size" after the type, platform and quality parameters set by the
            // base constructors.
            AddParam("page", pageIndex);
            AddParam("size", pageSize);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleResourcesByPageResponse(context, respStatus, respText);
        }
    }

    public class NewModuleResourceCodeRequest : NewModuleResourceCodesRequest
    {
        /// <summary>
        /// Wraps the single code in a one-element array and reuses the parent's path-based URL. Its
        /// API path is looked up under this class's own name.
        /// </summary>
        public NewModuleResourceCodeRequest(IVLabPlatContext context, String resCode, int timeOut, int priority) : base(context, new[] { resCode }, timeOut, priority)
        {

        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleResourceCodeResponse(context, respStatus, respText, RequestCodes);
        }
    }

    public class NewModuleResourceCodesRequest : NewModuleRequest
    {
        public System.Collections.Generic.ICollection<String> RequestCodes { get; private set; }
        private readonly String resCodesDesc;
        
        public NewModuleResourceCodesRequest(IVLabPlatContext context, System.Collections.Generic.ICollection<String> resCodes, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Kept so ParseResponse can hand the requested codes to the response.
            RequestCodes = resCodes;
            AddParam("platform", PlatformInfo.NewModulePlatformCode);
            AddParam("quality", context.Config.ResourceQuality);
            // The joined text is only read by RequestUrl, so computing it after the AddParam calls
            // changes nothing in the query.
            resCodesDesc = StringHelper.ConnectObjects(resCodes, ",");
        }

        public override String RequestUrl
        {
            get
            {
                // An empty joined code text leaves out the "/codes" segment. Otherwise the codes
                // follow the API path after "/".
                return string.IsNullOrEmpty(resCodesDesc)
                    ? string.Format("{0}{1}{2}", context.Service.NewServiceHost, ServiceAPI, RequestParameters)
                    : string.Format("{0}{1}/{2}{3}", context.Service.NewServiceHost, ServiceAPI, resCodesDesc, RequestParameters);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleResourceCodesResponse(context, respStatus, respText, RequestCodes);
        }
    }

    public class NewModuleResourceCodeVersionRequest : NewModuleRequest
    {
        protected String resCode;
        protected String version;

        public override String RequestUrl
        {
            // Code and version sit in the path. For example, code "abc" and version "2" give host,
            // API path, "/abc/version/2" and then the query.
            get { return string.Format("{0}{1}/{2}/version/{3}{4}", context.Service.NewServiceHost, ServiceAPI, resCode, version, RequestParameters); }
        }

        public NewModuleResourceCodeVersionRequest(IVLabPlatContext context, String resCode, String version, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Assigned after the base constructor has run, which is early enough because
            // RequestUrl reads them only when called later.
            this.resCode = resCode;
            this.version = version;
            AddParam("platform", PlatformInfo.NewModulePlatformCode);
            AddParam("quality", context.Config.ResourceQuality);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleResourceCodeVersionResponse(context, respStatus, respText, resCode);
        }
    }

    public class NewModuleResourceCodesVersionRequest : NewModuleRequest
    {
        /// <summary>
        /// The code/version pairs to request. They are sent in the body by PostData, not in the
        /// URL.
        /// </summary>
        protected System.Collections.Generic.ICollection<ResourceResItem> requestItems;

        public override String PostData
        {
            get
            {
                // With no items the body is empty rather than an empty JSON array.
                if (requestItems == null)
                    return string.Empty;

                List<ResourcePkgItem> pkgItems = new List<ResourcePkgItem>();
                foreach (ResourceResItem item in requestItems)
                {
                    // Copies each item's code and version into a package item, keeping the
                    // enumeration order, and serializes the list as a JSON array.
                    pkgItems.Add(new ResourcePkgItem() { Code = item.code, Version = item.version });
                }
                return JsonConvert.SerializeObject(pkgItems);
            }
        }

        public NewModuleResourceCodesVersionRequest(IVLabPlatContext context, System.Collections.Generic.ICollection<ResourceResItem> requestItems, int timeOut, int priority) : base(context, timeOut, priority)
        {
            this.requestItems = requestItems;
            AddParam("platform", PlatformInfo.NewModulePlatformCode);
            AddParam("quality", context.Config.ResourceQuality);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            System.Collections.Generic.List<String> codes = new System.Collections.Generic.List<string>();
            // A null item list is treated as empty, and null items or items with an empty code are
            // skipped. For example, items with codes "a", "" and a null item give the list ["a"].
            foreach (ResourceResItem item in requestItems ?? new ResourceResItem[0])
            {
                if (item != null && !string.IsNullOrEmpty(item.code))
                    codes.Add(item.code);
            }
            return new NewModuleResourceCodesVersionResponse(context, respStatus, respText, codes);
        }
    }
}
