/*
 * Answers every platform query for components, configs, drugs, equipment, installation slots,
 * language packages and resources from data already held locally, rather than issuing web requests
 * itself. Each Request* method that answers calls finishedCallback synchronously, before it
 * returns, and always passes true as the success flag. Most Request* methods read the static
 * OfflineCache<T, TCache>.Instance for their data type directly. The Get* methods return their
 * result directly and mostly delegate to the OfflineDataMgr created in the constructor. Paged
 * variants turn a 1-based page index into the 0-based index that GetPage takes, and switching
 * language writes into the shared Config before notifying the data manager.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VLab.WebRquest;
using VLabInterface;

namespace VLabPlatform
{
	/// <summary>
	/// 模块信息管理器类（用于处理Module101特别版的本地化处理后的逻辑，很多远程访问的功能通过先将信息全部下载到本地就不需要暴露出来使用这些模块了），负责请求实验部件，实验配置的机制以及接口。
	/// </summary>
	internal class OfflineModuleMgr : IVLabPlatformCore, IVLabPlatContext
	{
		/// <summary>
		/// Created once in the constructor and never replaced. The component, config, equipment,
		/// installation, resource and language-package getters all route through this instance, and
		/// so does RequestClassifyEquipments.
		/// </summary>
		private OfflineDataMgr dataManager; //这个管理器将用来管理所有数据，包括本地离线数据，以及动态数据


		/// <summary>
		/// 实验模块管理器构造函数。
		/// </summary>
		/// <param name="webRquest">Web数据请求接口。</param>
		/// <param name="config">远程访问配置参数。</param>
		internal OfflineModuleMgr(IWebRquestMrCore webRquest, PlatCoreConfig config)
		{
			//复制访问配置参数，保险起见创建新实例
			Config = new PlatCoreConfig(config);

			//创建登记明实例，并登记url
			Service = new ModuleServiceRegistry(config.ServiceCfgPath);

			//请求类
			WebRquest = webRquest;

			// Built only after Config, Service and WebRquest are assigned, because it receives
			// this manager. Anything it reads from that reference while being constructed is
			// therefore already set. Moving this above those assignments would let it see them
			// unset.
			dataManager = new OfflineDataMgr(this);
			// Static call that also receives this manager; like the data manager above, it runs
			// only after all exposed properties have been assigned.
			OfflineDataMgr.SetCacheDir(this);
		}

		#region 通用

        /// <summary>
        /// 远程访问配置参数。
        /// </summary>
        public PlatCoreConfig Config { get; }

        /// <summary>
		/// Web服务注册接口。
		/// </summary>
		/// <value>Web服务注册接口。</value>
		public ModuleServiceRegistry Service { get; }

        /// <summary>
        /// Web请求接口。
        /// </summary>
        /// <value>Web请求接口。</value>
        public IWebRquestMrCore WebRquest { get; }

		/// <summary>
		/// 实验模块的数据管理类
		/// </summary>
		public ILabDataManager DataManager { 
			get {
				// Returns the same OfflineDataMgr held in the private field, seen through the
				// ILabDataManager interface, so outside callers and this class's Get* methods
				// share one data store.
				return dataManager;
			}
		}
		#endregion

		#region 设置
		/// <summary>
		/// 请求服务器更新实验模块服务配置。
		/// </summary>
		public void UpdateConfig(string serviceCfgPath)
		{
			// Passes the new path to the registry created in the constructor.
			// Config.ServiceCfgPath is not updated here, so after this call the two paths can
			// differ.
			Service.Refresh(serviceCfgPath);
		}

		/// <summary>
		/// 请求服务器更新播放器版本。
		/// </summary>
		public void UpdatePlayerVersion(string playerVersion)
		{
			// Only records the version on the Config instance this manager created in its
			// constructor, not on the object the caller originally passed in; no request is sent
			// here.
			Config.PlayerVersion = playerVersion;
		}

		/// <summary>
		/// 请求服务器更新引擎版本。
		/// </summary>
		public void UpdateEngineVersion(string engineVersion)
		{
			// Same as the player version: a plain write to this manager's own Config, with no
			// request sent.
			Config.EngineVersion = engineVersion;
		}
		#endregion

		#region 实验部件
		/// <summary>
		///  请求全部的实验部件。
        /// </summary>
        /// <param name="finishedCallback">请求完成回调。</param>
		public void RequestAllComponents(string classificate, int timeOut, int priority, Action<bool, ICollection<ModuleComponentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// Hands the whole component cache to the callback as one collection before
				// returning. With no callback, nothing happens and nothing is returned.
				finishedCallback(true, OfflineCache<ModuleComponentData, OfflineComponentCache>.Instance.Datas);
			}
		}

		/// <summary>
		/// 请求分页实验部件列表
		/// </summary>
		public void RequestAllComponentsByPage(string classificate, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleComponentDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			// Only logs whether pageIndex fits in an int. The result is not checked, so execution
			// continues into the cast below either way; the same holds for the pageSize line that
			// follows.
			LogUtility.LogInfo(pageIndex < int.MaxValue);
			LogUtility.LogInfo(pageSize < int.MaxValue);

			if (finishedCallback != null)
			{
				// pageIndex is treated as 1-based: pageIndex 3 with pageSize 20 calls GetPage(20,
				// 2). A pageIndex of 0 arrives at GetPage as -1.
				var items = OfflineCache<ModuleComponentData, OfflineComponentCache>.Instance.GetPage((int)pageSize, (int)pageIndex - 1);
				// TotalCount is the size of the whole component cache, not of the returned page.
				// With 45 cached components it is 45 for every page requested.
				var dataList = new ModuleComponentDataList
				{
					TotalCount = OfflineCache<ModuleComponentData, OfflineComponentCache>.Instance.Datas.Count,
					Items = items
				};
				// The page result is also reported as a success regardless of how many items
				// GetPage returned.
				finishedCallback(true, dataList);
			}
		}

		/// <summary>
        ///  请求指定的多个实验部件。
        /// </summary>
        /// <param name="compCodes">需要请求的实验部件的代号。</param>
        /// <param name="finishedCallback">请求完成回调。</param>
		public void RequestComponentsByCodes(ICollection<string> compCodes, int timeOut, int priority, Action<bool, ICollection<ModuleComponentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			if (finishedCallback != null)
			{
				// A null code list is answered with a new empty list instead of an error, and the
				// early return keeps the filter below from calling Contains on null.
				if (compCodes == null)
				{
					finishedCallback(true, new List<ModuleComponentData>());
					return;
				}

                //根据实验部件的代号，寻找磁盘缓存中的实验部件，并加入到输出队列中。
                finishedCallback(true, OfflineCache<ModuleComponentData, OfflineComponentCache>.Instance.Datas.FindAll(n => compCodes.Contains(n.Code)));
            }
		}

		/// <summary>
        /// 获取所有实验部件。
        /// </summary>
        /// <returns>实验部件数组。</returns>
		public ICollection<ModuleComponentData> GetAllComponents()
		{
			// Delegates to the data manager instead of reading OfflineComponentCache the way the
			// Request* methods above do.
			return dataManager.GetAllComponents();
		}

        /// <summary>
        /// 获取分类的实验部件。
        /// </summary>
		/// <param name="classificate">分类标签。</param>
        /// <returns>实验部件数组。</returns>
		public ICollection<ModuleComponentData> GetClassifiedComponents(string classificate)
		{
			// Matching on classificate is left entirely to the data manager.
			return dataManager.GetClassifiedComponents(classificate);
		}

        /// <summary>
        /// 获取制定的多个实验部件。
        /// </summary>
        /// <param name="compCodes">需要请求的实验部件的代号。</param>
        /// <returns>实验部件数组。</returns>
		public ICollection<ModuleComponentData> GetComponentsByCodes(ICollection<string> compCodes)
		{
			// Delegates the code lookup. Any handling of a null compCodes is up to the data
			// manager, since no guard exists here.
			return dataManager.GetComponentsByCodes(compCodes);                    
		}

        /// <summary>
        /// 获取指定的实验部件信息。
        /// </summary>
        /// <param name="compCode">实验部件的代号。</param>
        /// <returns>实验部件信息。</returns>
		public ModuleComponentData GetComponentByCode(string compCode)
		{
			// Single-code lookup, delegated to the data manager.
			return dataManager.GetComponentByCode(compCode);
		}

		#endregion

		#region 实验配置
		/// <summary>
		///  请求全部的实验配置。
		/// </summary>
		/// <param name="finishedCallback">请求完成回调。</param>
		public void RequestAllConfigs(int timeOut, int priority, Action<bool, ICollection<ModuleConfigData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// Passes the entire config cache to the callback synchronously; without a callback
				// the call does nothing.
				finishedCallback(true, OfflineCache<ModuleConfigData, OfflineConfigCache>.Instance.Datas);
			}
		}

		/// <summary>
		/// 请求分页实验配置列表
		/// </summary>
		public void RequestAllConfigsByPage(uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleConfigDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			// Logs the range check only. Execution continues whatever the comparison yields, for
			// pageIndex and pageSize alike.
			LogUtility.LogInfo(pageIndex < int.MaxValue);
			LogUtility.LogInfo(pageSize < int.MaxValue);

			if (finishedCallback != null)
			{
				// Converts the 1-based pageIndex to 0-based. For example, pageIndex 1 with
				// pageSize 10 becomes GetPage(10, 0).
				var items = OfflineCache<ModuleConfigData, OfflineConfigCache>.Instance.GetPage((int)pageSize, (int)pageIndex - 1);
				// TotalCount counts every cached config, so callers can compute the page count,
				// e.g. 25 configs with pageSize 10 gives three pages.
				var dataList = new ModuleConfigDataList
				{
					TotalCount = OfflineCache<ModuleConfigData, OfflineConfigCache>.Instance.Datas.Count,
					Items = items
				};
				finishedCallback(true, dataList);
			}
		}

		/// <summary>
		///  请求指定的实验配置。
		/// </summary>
		/// <param name="configCode">需要请求的实验配置的代号。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		public void RequestConfigByCode(string configCode, int timeOut, int priority, Action<bool, ICollection<ModuleConfigData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			if (finishedCallback != null)
			{
				// Although the method takes one code, it answers with a collection. A null code
				// yields an empty list. Otherwise the result holds every cached config whose Code
				// equals configCode under ordinal string equality, so duplicate codes in the cache
				// all come back.
				if (configCode == null)
				{
					finishedCallback(true, new List<ModuleConfigData>());
					return;
				}

				//根据实验配置的代号，寻找磁盘缓存中的实验配置，并加入到输出队列中。
				finishedCallback(true, OfflineCache<ModuleConfigData, OfflineConfigCache>.Instance.Datas.FindAll(n => configCode == n.Code));
			}
		}

		/// <summary>
		/// 获取全部配置数组。
		/// </summary>
		/// <returns>配置数组。</returns>
		public ICollection<ModuleConfigData> GetAllConfigs()
		{
			// Whole config list, taken from the data manager rather than from OfflineConfigCache.
			return dataManager.GetAllConfigs();
		}

		/// <summary>
        /// 获取制定的多个实验配置。
        /// </summary>
        /// <param name="configCodes">需要请求的实验配置的代号。</param>
        /// <returns>实验配置数组。</returns>
		public ICollection<ModuleConfigData> GetConfigsByCodes(ICollection<string> configCodes)
		{
			// Multi-code config lookup, delegated without a null check here.
			return dataManager.GetConfigsByCodes(configCodes);
		}

		/// <summary>
		/// 获取指定的实验配置信息。
		/// </summary>
		/// <param name="configCode">实验配置的代号。</param>
		/// <returns>实验配置信息。</returns>
		public ModuleConfigData GetConfigByCode(string configCode)
		{
			// Single config lookup, delegated to the data manager.
			return dataManager.GetConfigByCode(configCode);
		}
		#endregion

		#region 药品
		/// <summary>
		/// 请求全部药品。
		/// </summary>
		/// <param name="tags">实验技能标签。</param>
		/// <param name="keyword">搜索关键词。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestAllDrugs(ICollection<string> tags, string keyword, int timeOut, int priority, Action<bool, ICollection<ModuleDrugData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// Drugs are returned from OfflineDrugCache in full; tags and keyword do not narrow
				// this result.
				finishedCallback(true, OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.Datas);
			}
		}

		/// <summary>
		/// 请求分页药品列表。
		/// </summary>
		/// <param name="tags">实验技能标签。</param>
		/// <param name="keyword">搜索关键词。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestAllDrugsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleDrugDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			// Logging only; neither this check nor the pageSize check below stops the method.
			LogUtility.LogInfo(pageIndex < int.MaxValue);
			LogUtility.LogInfo(pageSize < int.MaxValue);

			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// Same 1-based to 0-based conversion: pageIndex 2 with pageSize 50 requests
				// GetPage(50, 1).
				var items = OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.GetPage((int)pageSize, (int)pageIndex - 1);
				// TotalCount is the full drug cache count, independent of the page contents.
				var dataList = new ModuleDrugDataList
				{
					TotalCount = OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.Datas.Count,
					Items = items
				};
				finishedCallback(true, dataList);
			}
		}

		/// <summary>
		/// 请求指定的药品。
		/// </summary>
		/// <param name="drugCodes">药品代号。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestDrugsByCodes(ICollection<string> drugCodes, int timeOut, int priority, Action<bool, ICollection<ModuleDrugData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			if (finishedCallback != null)
			{
				// Null drugCodes gives an empty list and returns early, so the Contains call in
				// the filter never runs on null.
				if (drugCodes == null)
				{
					finishedCallback(true, new List<ModuleDrugData>());
					return;
				}

				//根据部件的代号，寻找磁盘缓存中的部件，并加入到输出队列中。
				finishedCallback(true, OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.Datas.FindAll(n => drugCodes.Contains(n.Code)));
			}
		}

		/// <summary>
		/// 获取所有药品。
		/// </summary>
		/// <returns>药品列表。</returns>
		public ICollection<ModuleDrugData> GetAllDrugs()
		{
			// Unlike the other Get* groups, drugs are read straight from OfflineDrugCache rather
			// than through the data manager. This returns the cache's Datas, the same source
			// RequestAllDrugs passes to its callback.
			return OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.Datas;
		}

		/// <summary>
		/// 获取符合标签特征的药品。
		/// </summary>
		/// <param name="classificate">药品类型。</param>
		/// <returns>筛选后药品列表。</returns>
		public ICollection<ModuleDrugData> GetClassifiedDrugs(string classificate)
		{
			return OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.Datas.FindAll(drugData => 
			{
				// Drugs whose ModuleData.Tags is null are skipped instead of throwing. Otherwise a
				// drug is kept when its Tags collection contains classificate.
				return drugData.ModuleData.Tags != null && drugData.ModuleData.Tags.Contains(classificate);
			});
		}

		/// <summary>
		/// 获取指定的药品。
		/// </summary>
		/// <param name="drugCodes">药品代号。</param>
		/// <returns>药品列表。</returns>
		public ICollection<ModuleDrugData> GetDrugsByCodes(ICollection<string> drugCodes)
		{
			// There is no null guard here, unlike RequestDrugsByCodes, so callers must pass a
			// non-null collection whenever the cache holds any drugs.
			return OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.Datas.FindAll(n => drugCodes.Contains(n.Code));
		}

		/// <summary>
		/// 获取指定的药品（若未找到对应药品则返回null）。
		/// </summary>
		/// <param name="drugCode">药品代号。</param>
		/// <returns>药品信息。</returns>
		public ModuleDrugData GetDrugByCode(string drugCode)
		{
			// Returns the first cached drug whose Code equals drugCode. When several drugs share a
			// code, later ones are never returned.
			return OfflineCache<ModuleDrugData, OfflineDrugCache>.Instance.Datas.Find(n => drugCode == n.Code);
		}
		#endregion

		#region 设备

		/// <summary>
		/// 通过设备的编码ID值获取设备代号。
		/// </summary>
		/// <param name="equipID">设备的编码ID值。</param>
		/// <returns>设备代号。</returns>
		[Obsolete("Only work for Module101 platform.")]
		public string GetEquipCodeByID(int equipID)
		{
			// The Obsolete attribute makes each call site produce a compiler warning. The mapping
			// from numeric ID to code is done by the data manager.
			return dataManager.GetEquipCodeByID(equipID);
		}
		
		/// <summary>
		/// 请求全部设备。
		/// </summary>
		/// <param name="tags">设备标签。暂时无效。</param>
		/// <param name="keyword">搜索关键词。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestAllEquipments(ICollection<string> tags, string keyword, int timeOut, int priority, Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// The full equipment cache goes to the callback, regardless of tags and keyword.
				finishedCallback(true, OfflineCache<ModuleEquipmentData, OfflineEquipmentCache>.Instance.Datas);
			}
		}

		/// <summary>
		/// 请求分页设备列表。
		/// </summary>
		/// <param name="tags">设备标签。暂时无效。</param>
		/// <param name="keyword">搜索关键词。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestAllEquipmentsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleEquipmentDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			// Only logs the comparison for pageIndex and pageSize; nothing is rejected.
			LogUtility.LogInfo(pageIndex < int.MaxValue);
			LogUtility.LogInfo(pageSize < int.MaxValue);

			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// pageIndex is shifted down by one before GetPage, so page 1 maps to index 0.
				var items = OfflineCache<ModuleEquipmentData, OfflineEquipmentCache>.Instance.GetPage((int)pageSize, (int)pageIndex - 1);
				// TotalCount is the full equipment cache count, e.g. 120 devices with pageSize 50
				// means pages 1 to 3.
				var dataList = new ModuleEquipmentDataList
				{
					TotalCount = OfflineCache<ModuleEquipmentData, OfflineEquipmentCache>.Instance.Datas.Count,
					Items = items
				};
				finishedCallback(true, dataList);
			}
		}

		/// <summary>
		/// 请求指定的设备。
		/// </summary>
		/// <param name="equipCodes">设备代号。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestEquipmentsByCodes(ICollection<string> equipCodes, int timeOut, int priority, Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			if (finishedCallback != null)
			{
				// An empty result for null codes, with an early return so the filter never sees a
				// null collection.
				if (equipCodes == null)
				{
					finishedCallback(true, new List<ModuleEquipmentData>());
					return;
				}

				//根据部件的代号，寻找磁盘缓存中的部件，并加入到输出队列中。
				finishedCallback(true, OfflineCache<ModuleEquipmentData, OfflineEquipmentCache>.Instance.Datas.FindAll(n => equipCodes.Contains(n.Code)));
			}
		}

		/// <summary>
		/// 请求分类匹配的设备。
		/// </summary>
		/// <param name="classificates">设备分类。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestClassifyEquipments(ICollection<string> classificates, int timeOut, int priority, Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			if (finishedCallback != null)
			{
				// Unlike its sibling Request* methods, this one uses the data manager's collection
				// overload of GetClassifiedEquipments rather than an OfflineCache. classificates
				// is passed through as is, including null.
				finishedCallback(true, dataManager.GetClassifiedEquipments(classificates));
			}
		}

		/// <summary>
		/// 获取所有设备。
		/// </summary>
		/// <returns>设备列表。</returns>
		public ICollection<ModuleEquipmentData> GetAllEquipments()
		{
			// Equipment list from the data manager, not from OfflineEquipmentCache directly.
			return dataManager.GetAllEquipments();
		}

		/// <summary>
		/// Single-category overload; the matching rule lives in the data manager.
		/// </summary>
		public ICollection<ModuleEquipmentData> GetClassifiedEquipments(string classificate)
		{
			return dataManager.GetClassifiedEquipments(classificate);
		}

		/// <summary>
		/// Collection overload, the same call RequestClassifyEquipments makes, so for equal input
		/// the callback and this return come from the same lookup.
		/// </summary>
		public ICollection<ModuleEquipmentData> GetClassifiedEquipments(ICollection<string> classificates)
		{
			return dataManager.GetClassifiedEquipments(classificates);
		}

		/// <summary>
		/// 获取指定的设备。
		/// </summary>
		/// <param name="equipCodes">设备代号。</param>
		/// <returns>设备列表。</returns>
		public ICollection<ModuleEquipmentData> GetEquipmentsByCodes(ICollection<string> equipCodes)
		{
			// Multi-code equipment lookup, delegated with no null guard here.
			return dataManager.GetEquipmentsByCodes(equipCodes);
		}

		/// <summary>
		/// 获取指定的设备（若未找到对应设备则返回null）。
		/// </summary>
		/// <param name="equipCode">设备代号。</param>
		/// <returns>设备信息。</returns>
		public ModuleEquipmentData GetEquipmentByCode(string equipCode)
		{
			// Single equipment lookup; per the summary, null comes back when no device matches.
			return dataManager.GetEquipmentByCode(equipCode);
		}

		/// <summary>
		/// 获取指定的设备全局缓存元数据（若未找到对应设备则返回null）。
		/// </summary>
		/// <param name="equipCode">设备编码的字符串格式。</param>
		/// <returns>设备信息。</returns>
		public AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode)
		{
			// Returns the metadata form of an equipment entry rather than ModuleEquipmentData,
			// looked up by the code string through the data manager.
			return dataManager.GetEquipmentMetaDataByCode(equipCode);
		}
		#endregion

		#region 安装位

		/// <summary>
		/// 请求全部安装位。
		/// </summary>
		/// <param name="tags">安装位标签。暂时无效。</param>
		/// <param name="keyword">搜索关键词。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestAllInstallations(ICollection<string> tags, string keyword, int timeOut, int priority, Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// Hands the whole installation-slot cache to the callback; tags and keyword do not
				// filter it.
				finishedCallback(true, OfflineCache<ModuleInstallationData, OfflineInstallCache>.Instance.Datas);
			}
		}

		/// <summary>
		/// 请求分页安装位列表。
		/// </summary>
		/// <param name="tags">安装位标签。暂时无效。</param>
		/// <param name="keyword">搜索关键词。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestAllInstallationsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleInstallationDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			// Logging only, for both pageIndex and pageSize; the method carries on.
			LogUtility.LogInfo(pageIndex < int.MaxValue);
			LogUtility.LogInfo(pageSize < int.MaxValue);

			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// pageIndex is 1-based, e.g. pageIndex 4 with pageSize 5 becomes GetPage(5, 3).
				var items = OfflineCache<ModuleInstallationData, OfflineInstallCache>.Instance.GetPage((int)pageSize, (int)pageIndex - 1);
				// TotalCount reflects all cached installation slots, not the page length.
				var dataList = new ModuleInstallationDataList
				{
					TotalCount = OfflineCache<ModuleInstallationData, OfflineInstallCache>.Instance.Datas.Count,
					Items = items
				};
				finishedCallback(true, dataList);
			}
		}

		/// <summary>
		/// 请求指定的安装位。
		/// </summary>
		/// <param name="installCodes">安装位代号。</param>
		/// <param name="timeOut">超时时间（毫秒），小于等于0代表永久等待直到请求成功或失败。</param>
		/// <param name="priority">请求优先度，> 0 使用高优先度, 到达现存最高优先度前等待，否则继续；
		///						 == 0 请求插入队列尾部；< 0 使用低优先度，到达现存最低优先度时立刻请求。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestInstallationsByCodes(ICollection<string> installCodes, int timeOut, int priority, Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			if (finishedCallback != null)
			{
				// Null codes produce an empty list and return early, keeping Contains off a null
				// collection.
				if (installCodes == null)
				{
					finishedCallback(true, new List<ModuleInstallationData>());
					return;
				}

				//根据部件的代号，寻找磁盘缓存中的部件，并加入到输出队列中。
				finishedCallback(true, OfflineCache<ModuleInstallationData, OfflineInstallCache>.Instance.Datas.FindAll(n => installCodes.Contains(n.Code)));
			}
		}

		/// <summary>
		/// 获取指定的安装位（若未找到对应设备则返回null）。
		/// </summary>
		/// <param name="installCode">安装位代号。</param>
		/// <returns>安装位信息。</returns>
		public ModuleInstallationData GetInstallationByCode(string installCode)
		{
			// Installation lookup goes through the data manager, while the Request* installation
			// methods read OfflineInstallCache directly.
			return dataManager.GetInstallationByCode(installCode);
		}

		#endregion

		#region 多语言

		/// <summary>
		/// 获取当前语言代码。
		/// </summary>
		public string LanguageCode
		{
			get
			{
				// Reads through to Config, so a change made by SwitchLanguage is visible here
				// right away.
				return Config.LanguageCode;
			}
		}

		/// <summary>
		/// 切换语言。
		/// </summary>
		public void SwitchLanguage(string languageCode)
		{
			// Calls with the current code are ignored, so the data manager only reloads when the
			// code actually changes. A null code differs from any non-null current code and is
			// stored.
			if (languageCode != Config.LanguageCode)
			{
				// Config is updated before the data manager is told. Anything it reads from
				// Config.LanguageCode during the change therefore already sees the new code.
				Config.LanguageCode = languageCode;

				//遍历离线缓存，并逐一依次更新离线数据和缓存。
				dataManager.ChangeLanguage(languageCode);
			}
		}

		/// <summary>
		///  请求单个多语言包。
		/// </summary>
		/// <param name="langResItem">需要请求的多语言资源项。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestLanguagePkg(LanguageResItem langResItem, int timeOut, int priority, Action<bool, ModuleLanguagePkgData> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		///  请求多个多语言包。
		/// </summary>
		/// <param name="langResItems">需要请求的多语言资源项。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestLanguagePkgs(ICollection<LanguageResItem> langResItems, int timeOut, int priority, Action<bool, ICollection<ModuleLanguagePkgData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// 获取指定的多语言包。
		/// </summary>
		/// <param name="code">多语言包的键值。</param>
		/// <returns>多语言包的数据。</returns>
		public ModuleLanguagePkgData GetLanguagePkg(string code)
		{
			// Language packages are looked up only through the data manager.
			return dataManager.GetLanguagePkg(code);
		}
        #endregion

        #region 实验资源
        /// <summary>
        /// 请求全部实验资源。
        /// </summary>
        /// <param name="resType">需要请求的资源的类型，需要请求全部类型则填null。</param>
        /// <param name="finishedCallback">请求完成回调。</param>
        /// <param name="errorCallback">请求错误回调(网络)。</param>
        public void RequestAllResources(string resType, int timeOut, int priority, Action<bool, ICollection<ModuleResourceData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
			//返回本地缓存数组
			if (finishedCallback != null)
			{
				// Returns every cached resource to the callback without filtering by resType.
				finishedCallback(true, OfflineCache<ModuleResourceData, OfflineResCache>.Instance.Datas);
			}
		}

		/// <summary>
		/// 请求分页实验资源列表。
		/// </summary>
		public void RequestAllResourcesByPage(string resType, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleResourceDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			// Only logs the range checks for pageIndex and pageSize; execution continues.
			LogUtility.LogInfo(pageIndex < int.MaxValue);
			LogUtility.LogInfo(pageSize < int.MaxValue);

			if (finishedCallback != null)
			{
				// Converts the 1-based pageIndex, so pageIndex 1 with pageSize 30 calls
				// GetPage(30, 0).
				var items = OfflineCache<ModuleResourceData, OfflineResCache>.Instance.GetPage((int)pageSize, (int)pageIndex - 1);
				// TotalCount is the count of the whole resource cache, independent of resType and
				// of the page returned.
				var dataList = new ModuleResourceDataList
				{
					TotalCount = OfflineCache<ModuleResourceData, OfflineResCache>.Instance.Datas.Count,
					Items = items
				};
				finishedCallback(true, dataList);
			}
		}

		/// <summary>
		///  请求指定的多个实验资源。
		/// </summary>
		/// <param name="resCodes">需要请求的实验资源的代号。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestResourcesByCodes(ICollection<string> resCodes, int timeOut, int priority, Action<bool, ICollection<ModuleResourceData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
			if (finishedCallback != null)
			{
				// Null resCodes is answered with an empty list, and the early return keeps the
				// filter from dereferencing null.
				if (resCodes == null)
				{
					finishedCallback(true, new List<ModuleResourceData>());
					return;
				}

				//根据资源的代号，寻找磁盘缓存中的资源，并加入到输出队列中。
				finishedCallback(true, OfflineCache<ModuleResourceData, OfflineResCache>.Instance.Datas.FindAll(n => resCodes.Contains(n.Code)));
			}
		}

		/// <summary>
		///  请求指定版本的资源。
		/// </summary>
		/// <param name="resCode">需要请求的资源的代号。</param>
		/// <param name="version">资源的版本号。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestResourceByCodeForVersion(string resCode, string version, int timeOut, int priority, Action<bool, ModuleResourceData> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			throw new NotImplementedException("离线模式未实现该接口");
		}

		/// <summary>
		///  请求资源项目数组对应版本的资源数据项目数组。
		/// </summary>
		/// <param name="requestItems">请求的项目数组。</param>
		/// <param name="finishedCallback">请求完成回调。</param>
		/// <param name="errorCallback">请求错误回调(网络)。</param>
		public void RequestResourcesByCodesForVersion(ICollection<ResourceResItem> requestItems, int timeOut, int priority, Action<bool, ICollection<ModuleResourceData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
		{
			throw new NotImplementedException("离线模式未实现该接口");
		}

		/// <summary>
		/// 获取全部资源数组。
		/// </summary>
		/// <returns>资源数组。</returns>
		public ICollection<ModuleResourceData> GetAllResources()
		{
			// All resources, from the data manager rather than from OfflineResCache.
			return dataManager.GetAllResources();
		}

		/// <summary>
		/// 获取分类的资源数组。
		/// </summary>
		/// <param name="classificate">资源分类。</param>
		/// <returns>资源数组。</returns>
		public ICollection<ModuleResourceData> GetClassifiedResources(string classificate)
		{
			// Classification matching is performed by the data manager.
			return dataManager.GetClassifiedResources(classificate);
		}

		/// <summary>
		/// 获取指定的资源数组。
		/// </summary>
		/// <param name="resCodes">需要请求的实验资源的代号。</param>
		/// <returns>资源数组。</returns>
		public ICollection<ModuleResourceData> GetResourcesByCodes(ICollection<string> resCodes)
		{
			// Multi-code resource lookup, delegated with no null check here.
			return dataManager.GetResourcesByCodes(resCodes);                    
		}

		/// <summary>
		/// 获取指定的资源信息。
		/// </summary>
		/// <param name="resCode">资源的代号。</param>
		/// <returns>资源信息。</returns>
		public ModuleResourceData GetResourceByCode(string resCode)
		{
			// Single resource lookup, delegated to the data manager.
			return dataManager.GetResourceByCode(resCode);
		}
		#endregion
	}
}
