/*
 * Supplies fixed platform codes: the old service's code is "PC" and the new service's is
 * "WINDOWS". ModulePlatformCode returns the new one, and OldModuleRequest sends the old one as
 * terminal.
 */
namespace VLabPlatform
{
    internal static class PlatformInfo
    {
        public static string ModulePlatformCode
        {
            get { return NewModulePlatformCode; }
        }

        public static string OldModulePlatformCode
        {
            get { return GetOldPlatformCode(); }
        }

        public static string NewModulePlatformCode
        {
            get { return GetNewPlatformCode(); }
        }

        public static string GetOldPlatformCode()
        {
            return "PC";
        }

        public static string GetNewPlatformCode()
        {
            return "WINDOWS";
        }
    }
}
