/*
 * Returns true when compareVersion is strictly newer than baseVersion, compared as System.Version.
 * An empty base accepts any version. Example: base "1.2", compare "1.10" gives true.
 */
using System;

namespace VLabPlatform
{
    internal static class VersionHelper
    {
        public static bool CheckVersion(string baseVersion, string compareVersion)
        {
            if (string.IsNullOrEmpty(baseVersion))
            {
                return true;
            }

            if (string.IsNullOrEmpty(compareVersion))
            {
                return false;
            }

            // Non-numeric text makes the Version constructor throw rather than return false.
            Version sourceVersion = new Version(baseVersion);
            Version currentVersion = new Version(compareVersion);
            return currentVersion > sourceVersion;
        }
    }
}
