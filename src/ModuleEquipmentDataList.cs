/*
 * Holds a collection of equipment items and a total count, both settable only inside this
 * assembly.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
	public class ModuleEquipmentDataList
	{
		public ModuleEquipmentDataList()
		{
		}
			
        public int TotalCount { get; internal set; }
        public ICollection<ModuleEquipmentData> Items { get; internal set; }
	}
}
