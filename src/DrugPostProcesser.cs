/*
 * Post-processing hooks that drug responses call after deserializing; both overloads have empty
 * bodies and leave their arguments unchanged.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    class DrugPostProcesser
    {
        public static void PostProcess(List<NewModuleDrug> drugs, ICollection<string> codes = null, bool bAppend = false)
        {
        }

        public static void PostProcess(ref NewModuleDrug drug, ICollection<string> codes = null)
        {
        }
    }
}
