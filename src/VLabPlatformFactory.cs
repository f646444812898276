/*
 * Builds the platform core for a config. ServicePlatform is checked first, then RunTimeMode:
 * SDP101 maps Online, Offline and Local to three different managers, and Module101 always uses
 * OldModuleManager. Invalid arguments or an unmatched enum value give null.
 */
using VLab.WebRquest;

namespace VLabPlatform
{
    /// <summary>
    /// Platform core factory , every core platform instance must get from this class
    /// </summary>
    public sealed class VLabPlatformFactory
    {
        /// <summary>
        /// Create a platform core instance by config
        /// </summary>
        public static IVLabPlatformCore CreateCore(IWebRquestMrCore webRquest, PlatCoreConfig config)
        {
            // Null arguments are logged and give null instead of throwing, so callers must check
            // the result.
            if (webRquest == null)
            {
                LogUtility.LogError("CreateCore error: The param webRquest is invalid.");
                return null;
            }

            if (config == null)
            {
                LogUtility.LogError("CreateCore error: The param config is invalid.");
                return null;
            }

            IVLabPlatformCore core = null;
            switch (config.ServicePlatform)
            {
                case ServicePlatform.SDP101:
                    {
                        switch (config.RunTimeMode)
                        {
                            case RunTimeMode.Online:
                                core = new NewModuleManager(webRquest, config);
                                break;
                            case RunTimeMode.Offline:
                                core = new OfflineModuleMgr(webRquest, config);
                                break;
                            case RunTimeMode.Local:
                                core = new LocalModuleManager(webRquest, config);
                                break;
                            // A RunTimeMode value outside the three listed leaves core null.
                            default:
                                break;
                        }
                    }
                    break;
                case ServicePlatform.Module101: //Only support online
                    {
                        // A mode other than Online only logs a warning; OldModuleManager is still
                        // created in that mode.
                        if (config.RunTimeMode != RunTimeMode.Online)
                        {
                            LogUtility.LogWarning("The Module101 support online mode only!");
                        }
                        core = new OldModuleManager(webRquest, config);   
                    }
                    break;
                default:
                    break;
            }
            return core;
        }
    }
}
