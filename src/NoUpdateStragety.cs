/*
 * Version compare strategy that reports NoUpdate and never asks for an update, whatever versions
 * or release numbers it is given.
 */
namespace VLabPlatform
{
    class NoUpdateStragety : IVersionCompareStategy
    {
        public EVersionCompareStrategy Strategy
        {
            get
            {
                return EVersionCompareStrategy.NoUpdate;
            }
        }

        public bool IsNeedUpdate(string localVersion, string localReleaseNumber, string remoteVersion, string remoteReleaseNumber)
        {
            return false;
        }
    }
}
