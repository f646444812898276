/*
 * Requests one language package through its URL rather than a body, and parses the reply into
 * NMLanguagePkgResponse.
 */
namespace VLabPlatform
{
    using VLabInterface;

    internal class NMLanguagePkgRequest : NewModuleRequest
    {
        private readonly LanguageResItem requestItem;

        public NMLanguagePkgRequest(IVLabPlatContext context, int timeOut, int priority, LanguageResItem requestItem) : base(context, timeOut, priority)
        {
            this.requestItem = requestItem;
        }

        public override string RequestUrl
        {
            get
            {
                // For code c, version 1.0 and language en, the URL ends in
                // "/c/versions/1.0/language/en". requestItem must not be null.
                return string.Format("{0}{1}/{2}/versions/{3}/language/{4}", context.Service.NewServiceHost, ServiceAPI, requestItem.code, requestItem.version, context.Config.LanguageCode);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NMLanguagePkgResponse(context, respStatus, respText);
        }
    }
}
