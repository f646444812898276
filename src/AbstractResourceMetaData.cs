/*
 * Declares the local metadata of a resource module. ModuleResourceData reads LocalQuality from it
 * and compares its version with the online one.
 */
namespace VLabPlatform
{
    public abstract class AbstractResourceMetaData : AbstractModuleMetaData
    {
        public abstract string Platform { get; }
        public abstract string ResourceType { get; }
        public abstract int Quality { get; }
        public abstract string ConcreteType { get; }
        public abstract string Format { get; }

        internal AbstractResourceMetaData(IVLabPlatContext context) : base(context)
        {
        }
    }
}
