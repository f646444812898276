using VLab.WebRquest;

namespace VLabPlatform
{

    /// <summary>
    /// Shared state handed to the parts of a core: config, service registry, data manager and web
    /// request.
    /// </summary>
    public interface IVLabPlatContext
    {
        /// <summary>
        /// The configs
        /// </summary>
        PlatCoreConfig Config { get; }

        /// <summary>
        /// Web service module
        /// </summary>
        ModuleServiceRegistry Service { get; }

        /// <summary>
        /// Lab data manager instance
        /// </summary>
        ILabDataManager DataManager { get; }

        /// <summary>
        /// The IWebRquestMrCore object
        /// </summary>
        IWebRquestMrCore WebRquest { get; }
    }
}
