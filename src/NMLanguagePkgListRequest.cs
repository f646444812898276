/*
 * Builds a batch request for language packages. The URL is the new service host followed by
 * ServiceAPI. The body is a JSON array with one entry for each requested code and version, each
 * tagged with the configured language code. Replies are parsed into NMLanguagePkgListResponse.
 */
namespace VLabPlatform
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using VLabInterface;

    internal class NMLanguagePkgListRequest : NewModuleRequest
    {
        private readonly ICollection<LanguageResItem> requestItems;

        public NMLanguagePkgListRequest(IVLabPlatContext context, int timeOut, int priority, ICollection<LanguageResItem> requestItems) : base(context, timeOut, priority)
        {
            this.requestItems = requestItems;
        }

        public override string RequestUrl
        {
            get
            {
                // Joins the two values with no separator, so any slash must come from the host or
                // the ServiceAPI value.
                return string.Format("{0}{1}", this.context.Service.NewServiceHost, this.ServiceAPI);
            }
        }

        public override string PostData
        {
            get
            {
                // A null collection gives an empty body, while an empty collection serializes as
                // "[]".
                if (this.requestItems == null)
                {
                    return string.Empty;
                }
                List<LanguagePkgItem> result = new List<LanguagePkgItem>();
                foreach (var requestItem in this.requestItems)
                {
                    // Entries are not checked here, so empty codes or versions are sent as given.
                    result.Add(new LanguagePkgItem
                    {
                        Code = requestItem.code,
                        Version = requestItem.version,
                        Language = this.context.Config.LanguageCode
                    });
                }
                return Newtonsoft.Json.JsonConvert.SerializeObject(result);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NMLanguagePkgListResponse(context, respStatus, respText);
        }
    }
}
