using System;

namespace VLabPlatform
{
    /// <summary>
    /// 模块的依赖项（游设定义）
    /// </summary>
    public abstract class AbstractDependency
    {
        /// <summary>
        /// 依赖的身份码
        /// </summary>
        /// <value>依赖的身份码</value>
        public abstract string Code { get; }
        /// <summary>
        /// 依赖的展示名字
        /// </summary>
        /// <value>依赖的展示名字</value>
        public abstract string Name { get;}
        /// <summary>
        /// 资源的类型
        /// </summary>
        /// <value>资源的类型</value>
        public abstract string ResourceType { get; }
        /// <summary>
        /// 最小版本
        /// </summary>
        /// <value>最小版本</value>
        public abstract string Version { get; }
    }
}
