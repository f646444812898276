/*
 * One page of component results: the reported total count and the returned items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class ModuleComponentDataList
    {
        public int TotalCount { get; internal set; }
        public ICollection<ModuleComponentData> Items{ get; internal set; }
    }
}
