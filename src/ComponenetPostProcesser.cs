/*
 * Post-processing hooks for component lists and single components; both overloads have empty
 * bodies and leave their arguments unchanged.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    class ComponenetPostProcesser
    {
        public static void PostProcess(List<NewModuleComponent> componenets, ICollection<string> codes = null, bool bAppend = false)
        {
        }

        public static void PostProcess(ref NewModuleComponent componenet, ICollection<string> codes = null)
        {
        }
    }
}
