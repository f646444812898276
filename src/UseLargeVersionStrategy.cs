/*
 * Decides on updates by preferring the larger version. A missing local version forces an update
 * and a missing remote one prevents it. Equal versions are decided by release numbers compared as
 * integers. Different versions are decided by VersionHelper.CheckVersion.
 */
namespace VLabPlatform
{
    /// <summary>
    /// 使用较大版本更新策略
    /// null version update yes no matter version
    /// null remote version update no no matter version
    /// </summary>
    class UseLargeVersionStrategy : IVersionCompareStategy
    {
        public EVersionCompareStrategy Strategy
        {
            get
            {
                return EVersionCompareStrategy.UseLarge;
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

            if (localVersion == remoteVersion)
            {
                int localReleaseNum = 0;
                int remoteReleaseNum = 0;
                // A null or unparsable release number counts as 0. For example, local "3" and
                // remote "5" give true, while local "5" and an empty remote give false, because
                // the remote becomes 0.
                int.TryParse(localReleaseNumber, out localReleaseNum);
                int.TryParse(remoteReleaseNumber, out remoteReleaseNum);
                return remoteReleaseNum > localReleaseNum;
            }
            else
            {
                return VersionHelper.CheckVersion(localVersion, remoteVersion);
            }
        }
    }
}
