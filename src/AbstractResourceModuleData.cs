/*
 * Describes a resource module as listed by the platform, with its quality and concrete type.
 * ModuleResourceData calls ReadMetaData lazily and caches the result.
 */
namespace VLabPlatform
{
    public abstract class AbstractResourceModuleData : AbstractModuleData
    {
        public abstract string ConcreteType { get; }
        public abstract int Quality { get; }

        internal AbstractResourceModuleData(IVLabPlatContext context) : base(context)
        {
        }

        #region private method
        internal abstract AbstractResourceMetaData ReadMetaData();
        #endregion 
    }
}
