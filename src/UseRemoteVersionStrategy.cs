/*
 * Asks for an update whenever remote differs from local. After the same null checks as the
 * larger-version strategy, any difference in version or release number triggers an update, even
 * when remote is older.
 */
namespace VLabPlatform
{
    class UseRemoteVersionStrategy : IVersionCompareStategy
    {
        public EVersionCompareStrategy Strategy
        {
            get
            {
                return EVersionCompareStrategy.UseRemote;
            }
        }

        public bool IsNeedUpdate(string localVersion, string localReleaseNumber, string remoteVersion, string remoteReleaseNumber)
        {
            if (string.IsNullOrEmpty(localVersion))
            {
                return true;
            }
            if (string.IsNullOrEmpty(remoteVersion))
            {
                return false;
            }

            // Uses ordinal string equality, so "01" and "1" count as different.
            return localVersion != remoteVersion || localReleaseNumber != remoteReleaseNumber;
        }
    }
}
