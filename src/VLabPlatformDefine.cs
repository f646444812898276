namespace VLabPlatform
{
    /// <summary>
    /// Service platform object
    /// </summary>
    public enum ServicePlatform
    {
        /// <summary>
        /// New module platform product by SDP 101
        /// </summary>
        SDP101 = 0,

        /// <summary>
        /// Old module platform product by SDP 101
        /// </summary>
        Module101 = 1,
    }

    /// <summary>
    /// The run time mode
    /// </summary>
    public enum RunTimeMode
    {
        /// <summary>
        /// Online run time mode, get all service by web service
        /// </summary>
        Online = 0,

        /// <summary>
        /// Offline run time mode, try get all service by web service, but update data from Cache folder only.
        /// </summary>
        Offline = 1,

        /// <summary>
        /// Local run time mode, get and update all data from Cache folder.
        /// </summary>
        Local = 2,
    }

    /// <summary>
    /// State of a module package, used to decide whether it must be downloaded, updated or loaded.
    /// </summary>
    public enum ModulePackageState
    {
        /// <summary>
        /// 无状态
        /// </summary>
        None = 0,

        /// <summary>
        /// 指定包在线，可下载
        /// </summary>
        Online,
        
        /// <summary>
        /// 指定包存在，但需要升级
        /// </summary>
        Update,

        /// <summary>
        /// 指定包存在，且没有更新
        /// </summary>
        Local,

        /// <summary>
        /// 正在加载
        /// </summary>
        Loading,
    }
    
}
