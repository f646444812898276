/*
 * Common base for module service requests. Every request gets the service status parameter and,
 * when configured, player and engine version limits, and its URL is service host, API path and
 * query string. The API path is chosen per concrete class at the time the URL is read.
 */
using System;

namespace VLabPlatform
{
    abstract public class NewModuleRequest : AbstractModuleRequest
    {
        protected NewModuleRequest(IVLabPlatContext context, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Runs before the subclass constructor body, so a ServiceStatus override reading
            // subclass fields would see them unset. Both version limits are added only when the
            // config value is non-empty.
            AddParam("status", ServiceStatus);
            if (!string.IsNullOrEmpty(context.Config.PlayerVersion))
                AddParam("max_player_version", context.Config.PlayerVersion);
            if (!string.IsNullOrEmpty(context.Config.EngineVersion))
                AddParam("max_engine_version", context.Config.EngineVersion);
        }

        public override String RequestUrl
        {
            get { return string.Format("{0}{1}{2}", context.Service.NewServiceHost, ServiceAPI, RequestParameters); }
        }

        public override String ServiceStatus
        {
            get { return context.Service.NewServiceStatus; }
        }

        protected override String ServiceAPI
        {
            // Keyed by the runtime class name. Each subclass, even one that only overrides
            // ParseResponse, has its own API entry, and renaming a class changes the key looked
            // up.
            get { return context.Service.GetNewServiceAPI(GetType().Name); }
        }
    }
}
