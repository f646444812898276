/*
 * One page of configuration results: the reported total count and the returned items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class ModuleConfigDataList
    {
        public int TotalCount { get; internal set; }
        public ICollection<ModuleConfigData> Items{ get; internal set; }
    }
}
