using System.Collections.Generic;

namespace VLabPlatform
{
    /// <summary>
    /// 药物数据列表
    /// </summary>
	public class ModuleDrugDataList
	{
        /// <summary>
        /// 药物模块数据列表的构造函数
        /// </summary>
		public ModuleDrugDataList()
		{
		}

        /// <summary>
        /// 药物总数
        /// </summary>
        /// <value>数值</value>
        public int TotalCount { get; internal set; }
        /// <summary>
        /// 药物数据
        /// </summary>
        /// <value>药物模块数据的列表</value>
        public ICollection<ModuleDrugData> Items { get; internal set; }
	}
}
