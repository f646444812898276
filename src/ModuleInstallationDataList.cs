/*
 * Collection of installation items plus a total count, settable only within this assembly.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public class ModuleInstallationDataList
    {
        public int TotalCount { get; internal set; }
        public ICollection<ModuleInstallationData> Items { get; internal set; }
    }
}
