/*
 * Generic singleton base. The nested class's static constructor runs once, on first read of
 * Instance, and builds T through Activator with non-public constructors allowed, so T may keep its
 * parameterless constructor private.
 */
using System;

namespace VLabPlatform.Single
{
    /// <summary> 继承该类的对象需要有默认的无参构造函数 </summary>
    public abstract class Singleton<T> where T : class
    {
        #region Singleton implementation
        public static T Instance
        {
            get
            {
                return InnerSingleton.Instance;
            }
        }

        protected Singleton()
        {
        }

        private class InnerSingleton
        {
            internal static readonly T Instance;

            static InnerSingleton()
            {
                Instance = Activator.CreateInstance(typeof(T), true) as T;
            }
        }
        #endregion
    }
}
