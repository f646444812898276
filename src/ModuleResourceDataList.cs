/*
 * Pairs a collection of module resource entries with a total count.
 */
using System.Collections.Generic;



namespace VLabPlatform
{
   public class ModuleResourceDataList
   {
      public int TotalCount { get; internal set; }
      public ICollection<ModuleResourceData> Items { get; internal set; }
   }
}
