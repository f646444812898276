/*
 * Base for old-service responses; it exposes the context's data manager cast to OldLabDataManager,
 * which is null for any other manager type.
 */
namespace VLabPlatform
{
    public abstract class OldModuleResponse : AbstractModuleResponse
    {
        internal OldLabDataManager DataManager
        {
            get { return context.DataManager as OldLabDataManager; }
        }

        internal OldModuleResponse(IVLabPlatContext context) : base(context)
        {
        }
    }
}
