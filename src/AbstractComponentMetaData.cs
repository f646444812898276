/*
 * Declares the abstract metadata of a component, bound to a platform context: resource type,
 * minimum engine and player versions, a numeric type id, a dependency list and an attached
 * equipment metadata. The internal constructor keeps subclasses inside this assembly.
 */
using System.Collections.Generic;
using LitJson;


namespace VLabPlatform
{
    public abstract class AbstractComponentMetaData: AbstractModuleMetaData
    {
        public abstract string ResourceType{ get; }
        public abstract string MinEngineVersion { get; }
        public abstract string MinPlayerVersion { get; }
        public abstract int TypeID { get; }
        
        public abstract List<AbstractDependency> Dependencies { get; }
        public abstract AbstractEquipmentMetaData ExtendMetaData { get; }

        internal AbstractComponentMetaData(IVLabPlatContext context) : base(context)
        {
        }
    }
}
