/*
 * Abstract server record of a configuration; ModuleConfigData calls its ReadMetaData to parse
 * local metadata.
 */
using Newtonsoft.Json;

namespace VLabPlatform
{
    public abstract class AbstractConfigModuleData: AbstractModuleData
    {
        internal abstract AbstractConfigMetaData ReadMetaData();

        internal AbstractConfigModuleData(IVLabPlatContext context) : base(context)
        {
        }
    }
}
