/*
 * Base for old-service requests. Every instance starts with the old platform code as terminal and
 * with the service status parameter, and its URL, status and API path all come from the context's
 * Service.
 */
namespace VLabPlatform
{
    public abstract class OldModuleRequest : AbstractModuleRequest
    {
        protected OldModuleRequest(IVLabPlatContext context, int timeOut, int priority) : base(context, timeOut, priority)
        {
            AddParam("terminal", PlatformInfo.OldModulePlatformCode);
            // The overridden ServiceStatus is called from the constructor, so its value is read
            // from the context at construction time.
            AddParam("statuses", ServiceStatus);
        }

        public override string RequestUrl
        {
          // Host, API path and parameters are joined with no separator, so any slash or query
          // marker has to come from those parts themselves.
          get { return string.Format("{0}{1}{2}", context.Service.OldServiceHost, ServiceAPI, RequestParameters); }
        }

        public override string ServiceStatus
        {
            get { return context.Service.OldServiceStatus; }
        }

        protected override string ServiceAPI
        {
            // The API path is looked up by the runtime type name, so renaming a subclass changes
            // which API it reaches.
            get { return context.Service.GetOldServiceAPI(GetType().Name); }
        }
    }
}
