namespace VLabPlatform
{
    /// <summary>
    /// 平台辅助类
    /// </summary>
    public sealed class PlatformHelper
    {
        /// <summary>
        /// 单包打包
        /// </summary>
        public static string PublishStandalone
        {
            // Suffix for the single-package PC build.
            get { return "_PC"; }
        }
    }
}
