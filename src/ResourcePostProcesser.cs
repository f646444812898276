/*
 * Post-processing hooks for resource lists and single resources; both overloads have empty bodies
 * and leave their arguments unchanged.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public class ResourcePostProcesser
    {
        public static void PostProcess(List<NewModuleResource> resources, ICollection<string> codes = null, bool bAppend = false)
        {
        }

        public static void PostProcess(ref NewModuleResource resource, ICollection<string> codes = null)
        {
        }
    }
}
