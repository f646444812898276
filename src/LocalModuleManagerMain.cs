/*
 * Serves lab module data (components, configs, drugs, equipment, installations, language packs and
 * resources) from local data, and keeps per-type JSON caches on disk. LocalModuleManager builds
 * two resource paths and a LocalLabDataManager in its constructor, then answers its Get and
 * Request queries by forwarding to that data manager. Each Request method fetches synchronously
 * and calls its finished callback with true before returning. OfflineCache is a per-type
 * singleton: items are added or replaced in a locked list, and a dirty counter chooses between an
 * immediate file write and a timer-driven one. Reads and writes drop items that fail EstimateData,
 * and the four subclasses match items by ModuleData.Id and look them up by Code.
 */
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VLab.WebRquest;
using VLabInterface;

namespace VLabPlatform
{
    #region LocalModuleManager

    /// <summary>
    /// Platform core that fills both interfaces from the LocalLabDataManager created in the
    /// constructor. Its state is the config built from the caller's config, the service registry,
    /// the web request object and that single data manager, which every Get method here forwards
    /// to.
    /// </summary>
    internal class LocalModuleManager : IVLabPlatformCore, IVLabPlatContext
    {
        /// <summary>
        /// Relative folder under the application's Resources folder; the constructor formats it
        /// into LabElementPrefabsPath, so the trailing slash carries into the full path.
        /// </summary>
        public const string LabElementPrefabsDir = "ElementResource/LabElementPrefabs/";
        /// <summary>
        /// Relative drug folder, combined the same way as the prefab folder into
        /// LabElementDrugPath.
        /// </summary>
        public const string LabElementDrugDir = "ElementResource/LabElementDrug/";
        /// <summary>
        /// Created once in the constructor and never replaced, so all lookups in this class go to
        /// the same data manager for the life of the object.
        /// </summary>
        private LocalLabDataManager dataManager;

        public string LabElementPrefabsPath { get; }

        public string LabElementDrugPath { get; }

        /// <summary>
        /// Steps run in a fixed order: config and registry first, then the two absolute paths, and
        /// last the data manager, which is handed the paths and this object as its context.
        /// </summary>
        internal LocalModuleManager(IWebRquestMrCore webRquest, PlatCoreConfig config)
        {
            Config = new PlatCoreConfig(config);
            // The registry is built from ServiceCfgPath of the config argument; UpdateConfig later
            // refreshes this same registry with a new path.
            Service = new ModuleServiceRegistry(config.ServiceCfgPath);
            WebRquest = webRquest;
            // Builds "<base directory>/Resources/ElementResource/LabElementPrefabs/" from the
            // application base directory and the prefab constant.
            LabElementPrefabsPath = string.Format("{0}/Resources/{1}", AppDomain.CurrentDomain.BaseDirectory, LabElementPrefabsDir);
            LabElementDrugPath = string.Format("{0}/Resources/{1}", AppDomain.CurrentDomain.BaseDirectory, LabElementDrugDir);
            // Must run after both path properties are assigned: getter-only auto properties are
            // null until set, so moving this line up would hand null roots to the data manager.
            // The roots are passed in the order resource path, drug path, prefab path.
            dataManager = new LocalLabDataManager(this, new string[] { Config.ResourcePath, LabElementDrugPath, LabElementPrefabsPath });
        }

        public PlatCoreConfig Config { get; }
        public ModuleServiceRegistry Service { get; }
        public IWebRquestMrCore WebRquest { get; }

        /// <summary>
        /// Exposes the same private data manager under the ILabDataManager interface, so callers
        /// using this property see the same data as the methods below.
        /// </summary>
        public ILabDataManager DataManager
        {
            get { return dataManager; }
        }

        /// <summary>
        /// 更新模块服务地址配置.
        /// </summary>
        /// <param name="serviceCfgPath">模块服务配置文件的URL地址.</param>
        public void UpdateConfig(string serviceCfgPath)
        {
            // Only the registry is refreshed; the stored config and the data manager are not
            // touched.
            Service.Refresh(serviceCfgPath);
        }

        /// <summary>
        /// 更新播放器标准部件版本.
        /// </summary>
        /// <param name="playerVersion">播放器标准部件版本ID.</param>
        public void UpdatePlayerVersion(string playerVersion)
        {
            // Only the stored config value changes; nothing is reloaded here.
            Config.PlayerVersion = playerVersion;
        }

        /// <summary>
        /// 更新引擎标准部件版本.
        /// </summary>
        /// <param name="engineVersion">引擎标准部件版本ID.</param>
        public void UpdateEngineVersion(string engineVersion)
        {
            // As with the player version, only the stored config value changes here.
            Config.EngineVersion = engineVersion;
        }

        #region Module Component

        /// <summary>
        /// 请求 所有/分类 组件列表.
        /// </summary>
        /// <param name="classificate">
        /// 指定组件组件类型. 传null或string.Empty表示所有类型,可选值包括:
        /// ModuleComponentType【组件类别】<see cref="ModuleComponentType"/>
        /// ModuleTagType【标签类型】<see cref="ModuleTagType"/>
        /// ModuleEquipType【器材类型】<see cref="ModuleEquipType"/>
        /// </param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllComponents(string classificate, int timeOut, int priority,
            Action<bool, ICollection<ModuleComponentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Both branches assign this, so the value reaching the callback is whatever the data
            // manager returned, which its comments say may be null on failure.
            ICollection<ModuleComponentData> responseItems = null;
            //全部类型or分类类型.
            if (string.IsNullOrEmpty(classificate))
            {
                responseItems = GetAllComponents();
            }
            else
            {
                responseItems = GetClassifiedComponents(classificate);
            }

            // The callback runs on the caller's thread before this method returns, and its success
            // flag is always true, even when the data manager returned null.
            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 请求 所有/分类 组件列表按页显示.
        /// </summary>
        /// <param name="classificate">指定组件组件类型. 传null或string.Empty表示所有类型.</param>
        /// <param name="pageIndex">页索引.</param>
        /// <param name="pageSize">分页索引.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllComponentsByPage(string classificate, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleComponentDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Same selection as RequestAllComponents: null or empty classification returns every
            // component, otherwise one classification.
            ICollection<ModuleComponentData> responseItems = null;
            //全部类型or分类类型.
            if (string.IsNullOrEmpty(classificate))
            {
                responseItems = GetAllComponents();
            }
            else
            {
                responseItems = GetClassifiedComponents(classificate);
            }

            // The page object wraps the full result: Items holds all returned components and
            // TotalCount their number, for example 37 components give TotalCount 37 with all 37 in
            // Items. A null result gives TotalCount 0 and Items null.
            var result = new ModuleComponentDataList()
            {
                TotalCount = (responseItems == null) ? 0 : responseItems.Count,
                Items = responseItems
            };
            if (finishedCallback != null)
                finishedCallback.Invoke(true, result);
        }

        /// <summary>
        /// 请求 所有组件列表.
        /// </summary>
        /// <param name="compCodes">组件编码列表.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestComponentsByCodes(ICollection<string> compCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleComponentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // The code list goes to the data manager as given, so its handling of null, empty or
            // unknown codes decides the result.
            ICollection<ModuleComponentData> responseItems = GetComponentsByCodes(compCodes);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 获取所组件列表.
        /// </summary>
        /// <returns>组件列表，失败为null.</returns>
        public ICollection<ModuleComponentData> GetAllComponents()
        {
            return dataManager.GetAllComponents();
        }

        /// <summary>
        /// 获取指定类型组件列表.
        /// </summary>
        /// <param name="classificate">组件类型标识，见static实体ModuleComponentType.</param>
        /// <returns>组件列表，失败为null.</returns>
        public ICollection<ModuleComponentData> GetClassifiedComponents(string classificate)
        {
            return dataManager.GetClassifiedComponents(classificate);
        }

        /// <summary>
        /// 通过编码列表,获取组件列表.
        /// </summary>
        /// <param name="compCodes">组件编码列表.</param>
        /// <returns>组件列表，失败为null.</returns>
        public ICollection<ModuleComponentData> GetComponentsByCodes(ICollection<string> compCodes)
        {
            return dataManager.GetComponentsByCodes(compCodes);
        }

        /// <summary>
        /// 获取指定编码组件详细.
        /// </summary>
        /// <param name="compCode">组件编码.</param>
        /// <returns>组件详细，失败为null.</returns>
        public ModuleComponentData GetComponentByCode(string compCode)
        {
            return dataManager.GetComponentByCode(compCode);
        }

        #endregion Module Component

        #region Module Config

        /// <summary>
        /// 请求所有配置列表.
        /// </summary>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllConfigs(int timeOut, int priority,
            Action<bool, ICollection<ModuleConfigData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Configs have no classification, so the whole list is fetched every time.
            ICollection<ModuleConfigData> responseItems = GetAllConfigs();

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 请求所有配置列表，分页显示.
        /// </summary>
        /// <param name="pageIndex">页索引.</param>
        /// <param name="pageSize">分页索引.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllConfigsByPage(uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleConfigDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            ICollection<ModuleConfigData> responseItems = GetAllConfigs();

            // Like the other page methods, the wrapper carries the full config list and its count;
            // a null list yields TotalCount 0.
            var result = new ModuleConfigDataList()
            {
                TotalCount = (responseItems == null) ? 0 : responseItems.Count,
                Items = responseItems
            };

            if (finishedCallback != null)
                finishedCallback.Invoke(true, result);
        }

        /// <summary>
        /// 请求指定配置详细.
        /// </summary>
        /// <param name="configCode">配置编码.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestConfigByCode(string configCode, int timeOut, int priority,
            Action<bool, ICollection<ModuleConfigData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Looks up a single config, even though the callback type is a collection.
            ModuleConfigData responseItem = GetConfigByCode(configCode);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItem == null ? new List<ModuleConfigData>() : new List<ModuleConfigData>() { responseItem });
        }

        /// <summary>
        /// 获取所有配置.
        /// </summary>
        /// <returns>配置列表.</returns>
        public ICollection<ModuleConfigData> GetAllConfigs()
        {
            return dataManager.GetAllConfigs();
        }

        /// <summary>
        /// 通过编码列表,获取配置列表.
        /// </summary>
        /// <param name="configCodes">配置编码列表.</param>
        /// <returns>配置列表，失败为null.</returns>
        public ICollection<ModuleConfigData> GetConfigsByCodes(ICollection<string> configCodes)
        {
            return dataManager.GetConfigsByCodes(configCodes);
        }

        /// <summary>
        /// 获取指定编码配置详细.
        /// </summary>
        /// <param name="configCode">配置编码.</param>
        /// <returns>配置详细.</returns>
        public ModuleConfigData GetConfigByCode(string configCode)
        {
            return dataManager.GetConfigByCode(configCode);
        }

        #endregion Module Config

        #region Module Drug

        /// <summary>
        /// 请求 所有/分类 药品列表.
        /// </summary>
        /// <param name="tags">药品筛选条件.</param>
        /// <param name="keyword">搜索关键字.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllDrugs(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleDrugData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // A new list is always built, so the callback gets a fresh list, never one owned by
            // the data manager.
            List<ModuleDrugData> responseItems = new List<ModuleDrugData>();
            // Null or empty tags select all drugs; otherwise each tag is queried on its own.
            if (tags == null || tags.Count <= 0)
            {
                responseItems.AddRange(GetAllDrugs());
            }
            else
            {
                // Results are concatenated in tag order with no de-duplication: a drug listed
                // under both tags "A" and "B" appears twice when tags are {"A", "B"}.
                foreach (var tag in tags)
                {
                    var drugs = GetClassifiedDrugs(tag);
                    // A tag with no result (null) is skipped instead of ending the whole request.
                    if (drugs != null)
                        responseItems.AddRange(drugs);
                }
            }
            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 请求 所有/分类 药品列表按页显示.
        /// </summary>
        /// <param name="pageIndex">页索引.</param>
        /// <param name="pageSize">分页索引.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllDrugsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleDrugDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Same merging as RequestAllDrugs, including duplicates across tags.
            List<ModuleDrugData> responseItems = new List<ModuleDrugData>();
            if (tags == null || tags.Count <= 0)
            {
                responseItems.AddRange(GetAllDrugs());
            }
            else
            {
                foreach (var tag in tags)
                {
                    var drugs = GetClassifiedDrugs(tag);
                    if (drugs != null)
                        responseItems.AddRange(drugs);
                }
            }
            // TotalCount counts the merged list, duplicates included: tag A giving 3 drugs and tag
            // B giving 2, one of them shared, yields TotalCount 5.
            var result = new ModuleDrugDataList()
            {
                TotalCount = (responseItems == null) ? 0 : responseItems.Count,
                Items = responseItems
            };
            if (finishedCallback != null)
                finishedCallback.Invoke(true, result);
        }

        /// <summary>
        /// 请求 所有/分类 药品列表.
        /// </summary>
        /// <param name="drugCodes">药品编码列表.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestDrugsByCodes(ICollection<string> drugCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleDrugData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Forwards the code list unchanged; the callback gets the data manager's result, null
            // included.
            ICollection<ModuleDrugData> responseItems = GetDrugsByCodes(drugCodes);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 获取所有药品列表.
        /// </summary>
        /// <returns>药品列表，失败<see cref="ErrorCode"/>.</returns>
        public ICollection<ModuleDrugData> GetAllDrugs()
        {
            // The Request methods add this result with AddRange, so the list returned here is the
            // one whose items are copied into their response.
            return dataManager.GetAllDrugs();
        }

        /// <summary>
        /// 获取指定类型药品列表.
        /// </summary>
        /// <param name="classificate">药品类型标识，见static实体<see cref="ModuleDrugType"/>.</param>
        /// <returns>药品列表，失败<see cref="ErrorCode"/>.</returns>
        public ICollection<ModuleDrugData> GetClassifiedDrugs(string classificate)
        {
            // Called once per tag by the drug Request methods; their null check relies on this
            // returning null when a classification has no data.
            return dataManager.GetClassifiedDrugs(classificate);
        }

        /// <summary>
        /// 通过编码列表,获取药品列表.
        /// </summary>
        /// <param name="drugCodes">药品编码列表.</param>
        /// <returns>药品列表，失败为null.</returns>
        public ICollection<ModuleDrugData> GetDrugsByCodes(ICollection<string> drugCodes)
        {
            return dataManager.GetDrugsByCodes(drugCodes);
        }

        /// <summary>
        /// 获取指定编码药品详细.
        /// </summary>
        /// <param name="drugCode">药品编码.</param>
        /// <returns>药品详细内容，失败<see cref="ErrorCode"/>.</returns>
        public ModuleDrugData GetDrugByCode(string drugCode)
        {
            return dataManager.GetDrugByCode(drugCode);
        }
        /// <summary>
        /// Marked Obsolete with its message, so call sites get a compiler warning; the numeric ID
        /// is still forwarded to the data manager unchanged.
        /// </summary>
        [Obsolete("Only work for Module101 platform.")]
        public string GetEquipCodeByID(int equipID)
        {
            return dataManager.GetEquipCodeByID(equipID);
        }

        #endregion Module Drug

        #region Module Equip

        /// <summary>
        /// 请求 所有/分类 器材列表.
        /// </summary>
        /// <param name="tags">请求筛选的参数集.</param>
        /// <param name="keyword">请求筛选的关键字.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后调用回调.( <param 请求是否成功;  响应的Items > )</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllEquipments(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            // Unlike drugs and installations, the equipment tags go to the data manager as one
            // collection through the multi-classification overload, so merging and duplicates are
            // decided there.
            ICollection<ModuleEquipmentData> responseItems = null;
            //全部类型or分类类型.
            if (tags == null || tags.Count <= 0)
            {
                responseItems = GetAllEquipments();
            }
            else
            {
                responseItems = GetClassifiedEquipments(tags);
            }

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 请求 所有/分类 器材列表按页显示.
        /// </summary>
        /// <param name="tags">请求筛选的参数集.</param>
        /// <param name="keyword">请求筛选的关键字.</param>
        /// <param name="pageIndex">页索引.</param>
        /// <param name="pageSize">分页索引.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后调用回调.( <param 请求是否成功;  响应的Items > )</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllEquipmentsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut,
            int priority, Action<bool, ModuleEquipmentDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            // Same selection as RequestAllEquipments; the page wrapper below carries the full
            // result and its count.
            ICollection<ModuleEquipmentData> responseItems = null;
            //全部类型or分类类型.
            if (tags == null || tags.Count <= 0)
            {
                responseItems = GetAllEquipments();
            }
            else
            {
                responseItems = GetClassifiedEquipments(tags);
            }

            // A null equipment result yields TotalCount 0 and Items null; otherwise TotalCount is
            // the full size of Items.
            var result = new ModuleEquipmentDataList()
            {
                TotalCount = (responseItems == null) ? 0 : responseItems.Count,
                Items = responseItems
            };
            if (finishedCallback != null)
                finishedCallback.Invoke(true, result);
        }

        /// <summary>
        /// 请求 指定器材编码列表.
        /// </summary>
        /// <param name="equipCodes">器材编码列表.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestEquipmentsByCodes(ICollection<string> equipCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            // Forwards the equipment code list as given to the data manager.
            ICollection<ModuleEquipmentData> responseItems = GetEquipmentsByCodes(equipCodes);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 请求 分类 器材列表（只筛选分类）.
        /// </summary>
        /// <param name="classificates">请求筛选的分类类型标识.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后调用回调.( <param 请求是否成功;  响应的Items > )</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestClassifyEquipments(ICollection<string> classificates, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            // Uses the same rule as RequestAllEquipments: null or empty classifications select
            // every item, otherwise the whole set is matched at once.
            ICollection<ModuleEquipmentData> responseItems = null;
            //全部类型or分类类型.
            if (classificates == null || classificates.Count <= 0)
            {
                responseItems = GetAllEquipments();
            }
            else
            {
                responseItems = GetClassifiedEquipments(classificates);
            }

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 获取所有器材列表.
        /// </summary>
        /// <returns>获取成功：器材列表;失败：null.</returns>
        public ICollection<ModuleEquipmentData> GetAllEquipments()
        {
            return dataManager.GetAllEquipments();
        }

        /// <summary>
        /// 获取指定类型器材列表.
        /// </summary>
        /// <param name="classificate">器材类型标识，见static实体ModuleEquipType.</param>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(string classificate)
        {
            // Single-key variant; the Request methods above always use the collection overload.
            return dataManager.GetClassifiedEquipments(classificate);
        }

        /// <summary>
        /// 获取指定多个类型器材列表.
        /// </summary>
        /// <param name="classificates">器材类型标识，见static实体ModuleEquipType.</param>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(ICollection<string> classificates)
        {
            // Takes the whole set of classification keys in one call; how multiple keys are
            // combined is up to the data manager.
            return dataManager.GetClassifiedEquipments(classificates);
        }

        /// <summary>
        /// 通过编码列表,获取器材列表.
        /// </summary>
        /// <param name="equipCodes">器材编码列表.</param>
        /// <returns>器材列表，失败为null.</returns>
        public ICollection<ModuleEquipmentData> GetEquipmentsByCodes(ICollection<string> equipCodes)
        {
            return dataManager.GetEquipmentsByCodes(equipCodes);
        }

        /// <summary>
        /// 获取指定编码器材详细.
        /// </summary>
        /// <param name="equipCode">器材编码.</param>
        /// <returns>获取成功：器材详细;失败：null.</returns>
        public ModuleEquipmentData GetEquipmentByCode(string equipCode)
        {
            return dataManager.GetEquipmentByCode(equipCode);
        }

        /// <summary>
        /// 获取指定编码器材元数据.
        /// </summary>
        /// <param name="equipCode">器材编码.</param>
        /// <returns>获取成功：器材元数据;失败：null.</returns>
        public AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode)
        {
            // Returns metadata as AbstractEquipmentMetaData; the concrete subtype comes from the
            // data manager.
            return dataManager.GetEquipmentMetaDataByCode(equipCode);
        }

        #endregion Module Equip

        #region Module Installation

        /// <summary>
        /// 请求 所有/分类 实验操作列表.
        /// </summary>
        /// <param name="tags">请求筛选的参数集，见ModuleInstallationType.</param>
        /// <param name="keyword">请求筛选的关键字.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.请求是否成功;无返回则为null</param>
        /// <param name="errorCallback">失败后回调.无参数为null</param>
        public void RequestAllInstallations(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Installations merge per tag like drugs: a fresh list, tags queried one by one, null
            // results skipped and duplicates kept.
            List<ModuleInstallationData> responseItems = new List<ModuleInstallationData>();
            if (tags == null || tags.Count <= 0)
            {
                responseItems.AddRange(GetAllInstallations());
            }
            else
            {
                foreach (var tag in tags)
                {
                    var installations = GetClassifiedInstallations(tag);
                    if(installations != null)
                        responseItems.AddRange(installations);
                }
            }
            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 请求 所有/分类 实验操作列表按页显示.
        /// </summary>
        /// <param name="pageIndex">页索引.</param>
        /// <param name="pageSize">分页索引.</param>
        /// <param name="timeOut">超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllInstallationsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleInstallationDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Same merging as RequestAllInstallations; TotalCount below counts the merged list,
            // duplicates included.
            List<ModuleInstallationData> responseItems = new List<ModuleInstallationData>();
            if (tags == null || tags.Count <= 0)
            {
                responseItems.AddRange(GetAllInstallations());
            }
            else
            {
                foreach (var tag in tags)
                {
                    var installations = GetClassifiedInstallations(tag);
                    if (installations != null)
                        responseItems.AddRange(installations);
                }
            }
            var result = new ModuleInstallationDataList()
            {
                TotalCount = (responseItems == null) ? 0 : responseItems.Count,
                Items = responseItems
            };
            if (finishedCallback != null)
                finishedCallback.Invoke(true, result);
        }

        /// <summary>
        /// 通过Code列表，请求 所有实验操作列表.
        /// </summary>
        /// <param name="installCodes">实验操作编码列表.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.无参数为null</param>
        public void RequestInstallationsByCodes(ICollection<string> installCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Forwards the installation code list to the data manager; a null result still reaches
            // the callback with true.
            ICollection<ModuleInstallationData> responseItems = GetInstallationsByCodes(installCodes);
            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 获取所有实验操作列表.
        /// </summary>
        /// <returns>获取成功：实验操作列表,失败：null.</returns>
        public ICollection<ModuleInstallationData> GetAllInstallations()
        {
            return dataManager.GetAllInstallations();
        }

        /// <summary>
        /// 获取指定编码实验操作详细.
        /// </summary>
        /// <param name="installCode">实验操作编码.</param>
        /// <returns>获取成功：实验操作详细;失败：null.</returns>
        public ModuleInstallationData GetInstallationByCode(string installCode)
        {
            return dataManager.GetInstallationByCode(installCode);
        }

        /// <summary>
        /// 通过编码列表,获取实验操作列表.
        /// </summary>
        /// <param name="installCodes">实验操作编码列表.</param>
        /// <returns>实验操作列表,失败为null.</returns>
        public ICollection<ModuleInstallationData> GetInstallationsByCodes(ICollection<string> installCodes)
        {
            return dataManager.GetInstallationsByCodes(installCodes);
        }

        /// <summary>
        /// Single-tag lookup used by both installation Request methods; a null return there means
        /// the tag adds nothing.
        /// </summary>
        public ICollection<ModuleInstallationData> GetClassifiedInstallations(string classificate)
        {
            return dataManager.GetClassifiedInstallations(classificate);
        }

        #endregion Module Installation

        #region Module Language

        /// <summary>
        /// Reads the stored config each time, so after SwitchLanguage it already reports the new
        /// code.
        /// </summary>
        public string LanguageCode { get { return Config.LanguageCode; } }

        /// <summary>
        /// 切换操作(初始化实验本地化数据).
        /// </summary>
        /// <param name="languageCode">多语言语言类型编码.</param>
        public void SwitchLanguage(string languageCode)
        {
            //修改本地操作.
            if (languageCode != Config.LanguageCode)
            {
                // The config is updated before the data manager is told, so anything reading
                // LanguageCode during ChangeLanguage already sees the new code.
                Config.LanguageCode = languageCode;
                //修改数据操作.
                dataManager.ChangeLanguage(languageCode);
            }
        }

        /// <summary>
        /// 获取指定的多语言包.
        /// </summary>
        /// <param name="langResItem">指定请求的多语言的Code、Version.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后调用回调.</param>
        /// <param name="errorCallback">失败后回调.无参数为null.</param>
        public void RequestLanguagePkg(LanguageResItem langResItem, int timeOut, int priority,
            Action<bool, ModuleLanguagePkgData> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Only the code of the requested item is used in the lookup, and a missing package
            // reaches the callback as null with success true.
            ModuleLanguagePkgData responseItem = GetLanguagePkg(langResItem.code);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItem);
        }

        /// <summary>
        /// 获取指定的多语言包列表, 针对VLab4.X模块.
        /// </summary>
        /// <param name="langResItems">指定请求的多语言信息列表.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后调用回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestLanguagePkgs(ICollection<LanguageResItem> langResItems, int timeOut, int priority,
            Action<bool, ICollection<ModuleLanguagePkgData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // The output keeps input order and skips packages the data manager cannot find, so
            // three requested items with one missing give a two-item list.
            List<ModuleLanguagePkgData> responseItems = new List<ModuleLanguagePkgData>();
            foreach (var item in langResItems)
            {
                var pkg = GetLanguagePkg(item.code);
                if (pkg != null)
                    responseItems.Add(pkg);
            }
            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 查询指定语言包.
        /// </summary>
        /// <param name="code">多语言编码.</param>
        /// <returns>多语言语言包.</returns>
        public ModuleLanguagePkgData GetLanguagePkg(string code)
        {
            return dataManager.GetLanguagePkg(code);
        }

        #endregion Module Language

        #region Module Resource

        /// <summary>
        /// 请求 所有/指定资源类型 实验资源列表.
        /// </summary>
        /// <param name="resType">指定资源类型. 传null或string.Empty表示所有资源类型.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.无参数为null.</param>
        public void RequestAllResources(string resType, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Null or empty resource type selects all resources; any other value is passed as a
            // classification.
            ICollection<ModuleResourceData> responseItems = null;
            //全部类型or分类类型.
            if (string.IsNullOrEmpty(resType))
            {
                responseItems = GetAllResources();
            }
            else
            {
                responseItems = GetClassifiedResources(resType);
            }

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 请求 所有/指定资源类型 实验资源列表按页显示.
        /// </summary>
        /// <param name="resType">指定资源类型. 传null或string.Empty表示所有资源类型.</param>
        /// <param name="pageIndex">页索引.</param>
        /// <param name="pageSize">分页索引.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestAllResourcesByPage(string resType, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleResourceDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            ICollection<ModuleResourceData> responseItems = null;
            //全部类型or分类类型.
            if (string.IsNullOrEmpty(resType))
            {
                responseItems = GetAllResources();
            }
            else
            {
                responseItems = GetClassifiedResources(resType);
            }

            // Wraps the full resource result and its size, the same way as the other page methods.
            var result = new ModuleResourceDataList()
            {
                TotalCount = (responseItems == null) ? 0 : responseItems.Count,
                Items = responseItems
            };

            if (finishedCallback != null)
                finishedCallback.Invoke(true, result);
        }

        /// <summary>
        /// 通过编码列表，请求 所有实验资源列表.
        /// </summary>
        /// <param name="resCodes">资源编码列表.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.</param>
        public void RequestResourcesByCodes(ICollection<string> resCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Forwards the resource code list unchanged to the data manager.
            ICollection<ModuleResourceData> responseItems = GetResourcesByCodes(resCodes);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 获取指定资源信息.
        /// </summary>
        /// <param name="resCode">资源编码.</param>
        /// <param name="version">资源版本</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.无参数为null.</param>
        public void RequestResourceByCodeForVersion(string resCode, string version, int timeOut, int priority,
            Action<bool, ModuleResourceData> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // The result is whatever GetResourceByCode returns for resCode, so the callback gets
            // the same item for any version value.
            ModuleResourceData responseItem = GetResourceByCode(resCode);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItem);
        }

        /// <summary>
        /// 通过编码列表,获取指定资源信息列表.
        /// </summary>
        /// <param name="requestItems">待请求的资源编码、版本列表.</param>
        /// <param name="timeOut">请求超时时间.</param>
        /// <param name="priority">外部传入优先级，越大优先级越高（如果不启用请外部传0）.</param>
        /// <param name="finishedCallback">完成后回调.</param>
        /// <param name="errorCallback">失败后回调.无参数为null.</param>
        public void RequestResourcesByCodesForVersion(ICollection<ResourceResItem> requestItems, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Collects only the codes from the request items so they can be fetched in one batch
            // call.
            List<string> requestCodes = new List<string>();
            foreach (var item in requestItems)
            {
                // Null and empty codes are dropped while duplicates are kept: codes {"a", "",
                // null, "a"} become the request list {"a", "a"}.
                if (!string.IsNullOrEmpty(item.code))
                {
                    requestCodes.Add(item.code);
                }
            }

            // One batch lookup covers all remaining codes; an empty list is still passed on to the
            // data manager.
            ICollection<ModuleResourceData> responseItems = GetResourcesByCodes(requestCodes);

            if (finishedCallback != null)
                finishedCallback.Invoke(true, responseItems);
        }

        /// <summary>
        /// 获取所有资源列表.
        /// </summary>
        /// <returns>资源列表.</returns>
        public ICollection<ModuleResourceData> GetAllResources()
        {
            return dataManager.GetAllResources();
        }

        /// <summary>
        /// 获取指定类型的资源列表.
        /// </summary>
        /// <param name="classificate">资源类型编码，见static实体ModuleResourceType.</param>
        /// <returns>资源列表.</returns>
        public ICollection<ModuleResourceData> GetClassifiedResources(string classificate)
        {
            return dataManager.GetClassifiedResources(classificate);
        }

        /// <summary>
        /// 通过编码列表,获取指定资源信息列表.
        /// </summary>
        /// <param name="resCodes">资源编码列表.</param>
        public ICollection<ModuleResourceData> GetResourcesByCodes(ICollection<string> resCodes)
        {
            return dataManager.GetResourcesByCodes(resCodes);
        }

        /// <summary>
        /// 获取指定资源信息.
        /// </summary>
        /// <param name="resCode">资源编码.</param>
        /// <returns>指定资源编码的资源信息.</returns>
        public ModuleResourceData GetResourceByCode(string resCode)
        {
            // Single-code resource lookup that backs RequestResourceByCodeForVersion.
            return dataManager.GetResourceByCode(resCode);
        }

        #endregion Module Resource
    }

    /// <summary>
    /// Json解析格式适配类.
    /// </summary>
    internal class LocalModuleGenericMeta
    {
        /// <summary>
        /// 编码.
        /// </summary>
        [JsonProperty("Code")]
        public string Code { get; internal set; }

        /// <summary>
        /// 名称.
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; internal set; }

        /// <summary>
        /// 版本.
        /// </summary>
        [JsonProperty("Version")]
        public string Version { get; internal set; }

        /// <summary>
        /// 版本号.
        /// </summary>
        [JsonProperty("ReleaseNumber")]
        public string ReleaseNum { get; internal set; }

        /// <summary>
        /// 资源类型（见static实体ModuleResResType）.
        /// </summary>
        [JsonProperty("ResourceType")]
        public string ResourceType { get; internal set; }

        /// <summary>
        /// 标签集.
        /// </summary>
        [JsonProperty("Tags")]
        public List<string> Tags { get; internal set; }

        /// <summary>
        /// 依赖项目列表.
        /// </summary>
        [JsonProperty("Dependencies")]
        public List<NewMetaDependencyItem> Dependencies { get; internal set; }

        /// <summary>
        /// 资源类型(MODEL, SPECIAL_EFFECTS, OTHER), 仅资源有.
        /// </summary>
        [JsonProperty("Type")]
        public string Type { get; internal set; }
    }
    #endregion

    /// <summary>
    /// Generic singleton base for a file-backed list. The self-referencing constraint lets Instance
    /// return the concrete subclass, and new() lets it build one. Each closed type has its own
    /// static instance and timer.
    /// </summary>
    internal abstract class OfflineCache<TData, TMgr> where TMgr : OfflineCache<TData, TMgr>, new()
    {
        /// <summary>
        /// Static fields in a generic class exist once per closed type, so each subclass such as
        /// OfflineDrugCache gets its own instance.
        /// </summary>
        private static TMgr _inst;

        /// <summary>
        /// 创建缓存管理器实例
        /// </summary>
        public static TMgr Instance
        {
            get
            {
                // Created on first access; Init runs before the instance is returned, so the timer
                // exists before any caller can mark data dirty.
                if (_inst == null)
                {
                    _inst = new TMgr();
                    // Init is virtual and runs after construction, so subclass setup such as their
                    // own Read call sees a fully built object.
                    _inst.Init();
                }
                return _inst;
            }
        }

        /// <summary>
        /// Null until SetCacheDir runs; Read and Write both use it as the file location.
        /// </summary>
        protected string _cachePath;
        protected virtual string FileName
        {
            // One file per data type, named after the type: for ModuleDrugData the file is
            // ModuleDrugData.json.
            get { return typeof(TData).Name + ".json"; }
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        public List<TData> Datas { get { return _datas; } }
        /// <summary>
        /// The 50 is only an initial capacity; Read replaces this list object entirely.
        /// </summary>
        protected List<TData> _datas = new List<TData>(50);

        /// <summary>
        /// Must be called before data reaches disk, since it sets the file path. Calling it again
        /// with another directory clears the in-memory items without writing them, then loads the
        /// new file.
        /// </summary>
        internal void SetCacheDir(string dir)
        {
            // CreateDirectory does nothing if the directory already exists, so repeat calls are
            // harmless.
            Directory.CreateDirectory(dir);
            _cachePath = Path.Combine(dir, FileName);
            Clear();
            Read();
        }

        /// <summary>
        /// 增加或更新数据.如果数据不存在则添加，如果存在则替换
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="markDirty">是否标脏并写缓存，如果需要一次添加很多数据，可以先不标脏，加完后再调用</param>
        public void AddOrUpdate(TData data, bool markDirty = true)
        {
            // Null data is ignored and does not count toward the dirty total.
            if (data == null)
            {
                return;
            }

            // The lock covers lookup, insert and the dirty mark together, so the timer's Write on
            // another thread cannot serialize a half-updated list.
            lock (_listMutex)
            {
                // Which existing item counts as the same is decided by GetItemIdx, by Equals in
                // the base and by ModuleData.Id in the subclasses.
                int i = GetItemIdx(data);
                if (i < 0)
                {
                    _datas.Add(data);
                }
                else
                {
                    // Replacing in place keeps the item's position, so page contents stay stable
                    // across updates.
                    _datas[i] = data;
                }
                // With markDirty false the change stays only in memory until a later MarkDirty or
                // write includes it.
                if (markDirty)
                {
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// 批量添加或更新数据.一次添加比调用多次AddOrUpdate要快
        /// </summary>
        /// <param name="datas"></param>
        public void AddOrUpdate(ICollection<TData> datas)
        {
            // Null or empty batches return at once and never mark dirty.
            if (datas == null || datas.Count <= 0)
            {
                return;
            }
            foreach (var data in datas)
            {
                // Each item is stored without marking, so a batch causes at most one write
                // decision instead of one per item.
                AddOrUpdate(data, false);
            }
            lock (_listMutex)
            {
                // The counter grows by the batch size, nulls included: a batch of 12 reaches the
                // limit of 10 and writes at once, while a batch of 4 only starts the timer.
                MarkDirty(datas.Count);
            }
        }

        /// <summary>
        /// Adds count to changes since the last successful write; at 10 or more it writes
        /// immediately, otherwise the timer writes later. Write takes the same lock again, which
        /// works because Monitor locks are reentrant for the owning thread.
        /// </summary>
        protected void MarkDirty(int count = 1)
        {
            // Example: at 8 pending changes, one mark gives 9 and starts the timer; the next gives
            // 10 and writes.
            dirtyCount += count;
            if (dirtyCount >= forceRefreshCount)
            {
                Write();
            }
            else
            {
                // The timer repeats because AutoReset is true, and it keeps firing until a
                // successful Write stops it through RevokeDirty.
                cruiseTimer.Start();
            }
        }

        /// <summary>
        /// Called only from Write after the file is written, so a failed write leaves the counter
        /// and timer running for a retry.
        /// </summary>
        protected void RevokeDirty()
        {
            cruiseTimer.Stop();
            dirtyCount = 0;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        protected void Clear()
        {
            // Clears only the in-memory list; the dirty counter and file are untouched.
            _datas.Clear();
        }

        protected void Read()
        {
            // File.Exists returns false for a null path, so before SetCacheDir sets the path this
            // returns and the current list is kept.
            if (!File.Exists(_cachePath))
            {
                return;
            }
            try
            {
                // Uses the same settings as Write, so type names that Write stored with
                // TypeNameHandling.Auto are used to rebuild derived types on load.
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Formatting = Formatting.Indented;
                settings.TypeNameHandling = TypeNameHandling.Auto;
                settings.ContractResolver = new PropsIgnoreContractResolver();
                string content = File.ReadAllText(_cachePath);
                lock (_listMutex)
                {
                    // The loaded list replaces the current one wholesale; the dirty counter is not
                    // changed.
                    _datas = JsonConvert.DeserializeObject<List<TData>>(content, settings);
                    // Items failing EstimateData are removed right after loading, so invalid
                    // entries never reach callers.
                    EstimateDatas(_datas);
                }
            }
            catch (Exception e)
            {
                // On a read or parse failure only the message is logged; the assignment has not
                // happened, so the previous list stays.
                LogUtility.LogError("{0}", e.Message);
            }
        }

        protected void Write()
        {
            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Formatting = Formatting.Indented;
                settings.TypeNameHandling = TypeNameHandling.Auto;
                settings.ContractResolver = new PropsIgnoreContractResolver();
                lock (_listMutex)
                {
                    // Filtering runs on the live list, so invalid items are removed from memory as
                    // well as from the file.
                    EstimateDatas(_datas);
                    string jsonData = JsonConvert.SerializeObject(_datas, settings);
                    // The whole file is overwritten with the full list each time.
                    File.WriteAllText(_cachePath, jsonData);
                    // The counter is reset only after the file write succeeds.
                    RevokeDirty();
                }
            }
            catch (Exception e)
            {
                // After a failure the counter stays at its value, so a counter already at 10 or
                // more makes the next MarkDirty try again immediately.
                LogUtility.LogError("[OfflineCache] Write Exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// 获取分页数据.pageIndex从0开始
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        public List<TData> GetPage(int pageSize, int pageIndex)
        {
            // Pages start at 0. The initial list is replaced in both branches below.
            List<TData> res = new List<TData>(pageSize);
            // Example: pageSize 20 and pageIndex 2 give offset 40; with 45 items the page holds
            // items 40 to 44, and with 40 items it is empty.
            int offset = pageIndex * pageSize;
            lock (_listMutex)
            {
                if (offset < Datas.Count)
                {
                    // GetRange returns a new list, but its elements are the same objects held in
                    // the cache.
                    res = Datas.GetRange(offset, Math.Min(pageSize, Datas.Count - offset));
                }
                else
                {
                    res = new List<TData>();
                }
            }
            return res;
        }

        /// <summary>
        /// Per-instance lock guarding _datas for AddOrUpdate, Read, Write and GetPage.
        /// </summary>
        private object _listMutex = new object();

        /// <summary>
        /// Static, hence one timer per closed generic type; Init creates it and its Elapsed handler
        /// calls Write.
        /// </summary>
        private static System.Timers.Timer cruiseTimer; //每隔一段时间写一次
        /// <summary>
        /// Interval in seconds: 300 seconds, turned into 300000 milliseconds when the timer is
        /// built.
        /// </summary>
        private const int autoRefreshCycle = 60 * 5;  //自动刷新周期，单位秒，默认5分钟
        /// <summary>
        /// Number of unsaved changes that triggers an immediate write instead of waiting for the
        /// timer.
        /// </summary>
        private const int forceRefreshCount = 10;   //强制刷新数量，默认数据变化超过10条强制写
        /// <summary>
        /// Changes since the last successful write; only MarkDirty raises it and only RevokeDirty
        /// clears it.
        /// </summary>
        private int dirtyCount;

        protected virtual void Init()
        {
            // 300 × 1000 = 300000 ms, the five-minute write cycle.
            cruiseTimer = new System.Timers.Timer(autoRefreshCycle * 1000);
            cruiseTimer.AutoReset = true;
            // Created stopped; MarkDirty starts it at the first change below the write limit.
            cruiseTimer.Enabled = false;
            // Elapsed is raised on a thread-pool thread, and Write takes the list lock before
            // touching the data.
            cruiseTimer.Elapsed += (s, e) => Write();
        }

        /// <summary>
        /// Each subclass decides how a code maps to an item.
        /// </summary>
        public abstract TData GetDataByCode(string code);

        /// <summary>
        /// Base identity is Equals, which is reference equality unless TData overrides it;
        /// subclasses replace this with an Id match.
        /// </summary>
        protected virtual int GetItemIdx(TData data)
        {
            if (data == null)
            {
                return -1;
            }
            // FindIndex returns -1 when nothing matches, which AddOrUpdate treats as a new item.
            return _datas.FindIndex(n => data.Equals(n));
        }

        /// <summary>
        /// Default rule keeps every item; subclasses override it to reject incomplete data.
        /// </summary>
        protected virtual bool EstimateData(TData data)
        {
            return true;
        }
        private void EstimateDatas(List<TData> datas)
        {
            if (datas == null)
            {
                return;
            }
            // Walks backwards so RemoveAt does not shift the items still to be checked.
            for (int i = datas.Count - 1; i >= 0; i--)
            {
                if (!EstimateData(datas[i]))
                {
                    datas.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Component cache: identity is ModuleData.Id and items without ModuleData are dropped on load
    /// and save.
    /// </summary>
    internal class OfflineComponentCache : OfflineCache<ModuleComponentData, OfflineComponentCache>
    {
        protected override void Init()
        {
            // Base Init runs first so the write timer exists before Read.
            base.Init();
            Read();
        }

        protected override int GetItemIdx(ModuleComponentData data)
        {
            if (data == null)
            {
                return -1;
            }
            // Two items with the same ModuleData.Id count as one, so AddOrUpdate replaces the
            // stored item even if other fields differ.
            return _datas.FindIndex(n => n.ModuleData.Id == data.ModuleData.Id);
        }

        protected override bool EstimateData(ModuleComponentData data)
        {
            // Items whose ModuleData is null are removed by EstimateDatas on every read and write.
            return data.ModuleData!= null;
        }

        public override ModuleComponentData GetDataByCode(string code)
        {
            // Null or empty codes return null without searching.
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            // List.Find returns null when no item has this Code; Code and Id are separate keys, so
            // lookup and replacement can disagree on identity.
            return _datas.Find(item => item.Code == code);
        }
    }



    /// <summary>
    /// Config cache: same Id matching and Code lookup, but without an EstimateData override every
    /// item is kept, even one with null ModuleData.
    /// </summary>
    internal class OfflineConfigCache : OfflineCache<ModuleConfigData, OfflineConfigCache>
    {
        protected override void Init()
        {
            base.Init();
            Read();
        }

        protected override int GetItemIdx(ModuleConfigData data)
        {
            if (data == null)
            {
                return -1;
            }
            // Items match by ModuleData.Id, so a config with an Id already stored replaces that
            // entry.
            return _datas.FindIndex(n => n.ModuleData.Id == data.ModuleData.Id);
        }

        public override ModuleConfigData GetDataByCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            // Linear search by Code; returns null for no match.
            return _datas.Find(item => item.Code == code);
        }
    }

    /// <summary>
    /// Drug cache: Id matching and Code lookup, and drops items without ModuleData.
    /// </summary>
    internal class OfflineDrugCache : OfflineCache<ModuleDrugData, OfflineDrugCache>
    {
        protected override void Init()
        {
            base.Init();
            Read();
        }

        protected override int GetItemIdx(ModuleDrugData data)
        {
            if (data == null)
            {
                return -1;
            }
            return _datas.FindIndex(n => n.ModuleData.Id == data.ModuleData.Id);
        }

        protected override bool EstimateData(ModuleDrugData data)
        {
            // Drugs lacking ModuleData are discarded on load and before each save.
            return data.ModuleData != null;
        }

        public override ModuleDrugData GetDataByCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            // Returns the first drug with this Code, or null if none matches.
            return _datas.Find(item => item.Code == code);
        }
    }

    /// <summary>
    /// Equipment cache: same pattern as the drug cache, also rejecting items without ModuleData.
    /// </summary>
    internal class OfflineEquipmentCache : OfflineCache<ModuleEquipmentData, OfflineEquipmentCache>
    {
        protected override void Init()
        {
            base.Init();
            Read();
        }

        protected override int GetItemIdx(ModuleEquipmentData data)
        {
            if (data == null)
            {
                return -1;
            }
            // Replacement key for equipment is ModuleData.Id, as in the other caches.
            return _datas.FindIndex(n => n.ModuleData.Id == data.ModuleData.Id);
        }

        protected override bool EstimateData(ModuleEquipmentData data)
        {
            return data.ModuleData != null;
        }

        public override ModuleEquipmentData GetDataByCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            // Returns the first equipment item with this Code, or null if none matches.
            return _datas.Find(item => item.Code == code);
        }
    }
}
