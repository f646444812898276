namespace VLabPlatform
{
    /// <summary>
    /// Strategy aboue module version compare
    /// </summary>
    public enum EVersionCompareStrategy
    {
        /// <summary>
        /// No need update
        /// </summary>
        NoUpdate = 0,

        /// <summary>
        /// Use large version
        /// </summary>
        UseLarge = 1,

        /// <summary>
        /// Use remote version
        /// </summary>
        UseRemote = 2,
    }

    
    
    /// <summary>
    /// Decides whether a local module must be replaced by its remote version.
    /// </summary>
    internal interface IVersionCompareStategy
    {
        /// <summary>
        /// Both a version and a release number are given for each side.
        /// </summary>
        bool IsNeedUpdate(string localVersion, string localReleaseNumber, string remoteVersion, string remoteReleaseNumber);

        /// <summary>
        /// Which strategy this comparer applies.
        /// </summary>
        EVersionCompareStrategy Strategy { get; }
    }
}
