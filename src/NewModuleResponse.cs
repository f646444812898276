/*
 * Base for new-module responses; it exposes the context's data manager as a NewLabDataManager, or
 * as null when the manager is of another type.
 */
namespace VLabPlatform
{
    public abstract class NewModuleResponse : AbstractModuleResponse
    {
        internal NewLabDataManager DataManager
        {
            get { return context.DataManager as NewLabDataManager; }
        }

        internal NewModuleResponse(IVLabPlatContext context) : base(context)
        {
        }
    }
}
