/*
 * Acts as the platform core for the new module library. For each data family (configs, drugs,
 * language packages, components, equipment, installations and resources), it checks the caller's
 * input and builds a request object bound to this manager as context. It runs that request through
 * a ModuleService and hands the response to a handler for that family, which reports to the
 * caller's finished and error callbacks. The Get* lookups skip the service and read from the
 * NewLabDataManager created in the constructor. Config, the service registry and the web request
 * core are set once in the constructor and passed, through this, to every request, the data
 * manager and the offline cache setup. SwitchLanguage and the Update* methods later change Config
 * and the registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VLabInterface;
using VLab.WebRquest;

namespace VLabPlatform
{
    /// <summary>
    /// 新模型库管理类
    /// </summary>
    internal class NewModuleManager : IVLabPlatformCore, IVLabPlatContext
    {
        /// <summary>
        /// Created in the constructor and never reassigned in this class. Every Get* lookup,
        /// SwitchLanguage and the DataManager property go through it, so it is non-null for as long
        /// as a constructed manager exists.
        /// </summary>
        private NewLabDataManager dataManager;

        #region IVLabPlatformCore 模型配置接口

        /// <summary>
        /// The result comes only through the callbacks, and the method returns nothing. The lambda
        /// passes the response to OnHandleConfigResponse with T inferred as
        /// ICollection&lt;ModuleConfigData&gt;. errorCallback is given to the service and also to
        /// the handler.
        /// </summary>
        public void RequestAllConfigs(int timeOut, int priority, Action<bool, ICollection<ModuleConfigData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            // There is no input check on this path. timeOut and priority go to the request as
            // given, unlike the language paths, which reject a negative priority.
            NewModuleConfigRequest request = new NewModuleConfigRequest(this, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            // The method name string only labels the warning the handler logs on failure. It does
            // not affect which request runs.
            service.Start(response => OnHandleConfigResponse("RequestAllConfigs", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// pageIndex and pageSize are passed on without range checks. Here the handler's T is
        /// ModuleConfigDataList, so a successful call yields the page object rather than a plain
        /// collection.
        /// </summary>
        public void RequestAllConfigsByPage(uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleConfigDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleConfigPageRequest request = new NewModuleConfigPageRequest(this, pageIndex, pageSize, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleConfigResponse("RequestAllConfigsByPage", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Sends a single code through the same builder as a list. A non-empty code becomes a
        /// one-element list and yields a single-code request. A null or empty code leaves the list
        /// empty, so the builder fails and errorCallback receives RequestParamError with the
        /// builder's message.
        /// </summary>
        public void RequestConfigByCode(string configCode, int timeOut, int priority, Action<bool, ICollection<ModuleConfigData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            List<string> tempCodes = new List<string>();
            if (!string.IsNullOrEmpty(configCode))
                tempCodes.Add(configCode);
            // Stays empty when the builder succeeds and is written only on the failure paths,
            // where it becomes the ErrorInfo message.
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateConfigRequestByCodes(tempCodes, timeOut, priority, ref errorMessage);
            // A null request means validation failed. No service is created and finishedCallback
            // is not called, so the caller hears only through errorCallback, if one was given.
            if(request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleConfigResponse("RequestConfigsByCodes", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// All response handlers in this class share this shape. A null response or a false
        /// ResponseStatus logs a warning tagged with methodName and reports RequestParamError.
        /// Otherwise the result is given to finishedCallback, cast to T.
        /// </summary>
        private void OnHandleConfigResponse<T>(string methodName, AbstractModuleResponse response, Action<bool, T> finishedCallback, Action<ErrorInfo> errorCallback) where T : class
        {
            // The null check comes first, so ResponseStatus is never read on a null response.
            if (response == null || response.ResponseStatus == false)
            {
                LogUtility.LogWarning("[NewModuleManager] {0} response is null or status error", methodName);
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, "response is null or status error"));
                }
                return;
            }
            // The missing-callback check runs only after the failure branch. A failed response is
            // still reported through errorCallback when the caller passed no finishedCallback.
            if (finishedCallback == null)
            {
                return;
            }

            // ResponseStatus is true from here on, because a false status returned above.
            bool responseStatus = response.ResponseStatus;
            object responseResult = response.ResponseResult;
            // If ResponseResult is an object that implements T, the caller gets (true, result). If
            // the result is null, or not a T so the as cast yields null, the caller gets (true,
            // null). Callers therefore need a null check even when the status is true.
            if (responseStatus && responseResult != null)
            {
                finishedCallback(responseStatus, response.ResponseResult as T);
            }
            else
            {
                finishedCallback(responseStatus, null);
            }
        }

        /// <summary>
        /// Checks the code list and picks the request type. A null or empty list, or one with more
        /// than ModuleConstants.MaxCodeCount codes, is rejected: a message goes into errorMessage
        /// and null is returned. Otherwise the count alone decides the request class. Duplicates
        /// are not removed and count toward the limit.
        /// </summary>
        private NewModuleRequest CreateConfigRequestByCodes(ICollection<string> configCodes, int timeOut, int priority, ref string errorMessage)
        {
            if(configCodes == null || configCodes.Count < 1)
            {
                errorMessage = "request config codes is empty of null.";
                return null;
            }
            // A count above MaxCodeCount fails. A count exactly equal to MaxCodeCount is accepted.
            if(configCodes.Count > ModuleConstants.MaxCodeCount)
            {
                errorMessage = string.Format("request config codes's count is more than: {0}", ModuleConstants.MaxCodeCount);
                return null;
            }
            NewModuleRequest request;
            // For example, {"A"} yields a NewModuleConfigCodeRequest for "A", while {"A","B"}
            // yields a NewModuleConfigCodesRequest carrying the whole collection.
            if (configCodes.Count == 1)
            {
                // ICollection has no indexer, so the single element is read by advancing an
                // enumerator once. Count being one means MoveNext finds that element. The element
                // itself is not checked for null or empty.
                IEnumerator<string> enumerator = configCodes.GetEnumerator();
                enumerator.MoveNext();
                request = new NewModuleConfigCodeRequest(this, enumerator.Current, timeOut, priority);
            }
            else
            {
                // The caller's collection is given to the request constructor as is, and nothing
                // here filters its entries.
                request = new NewModuleConfigCodesRequest(this, configCodes, timeOut, priority);
            }
            return request;
        }

        /// <summary>
        /// These lookups return whatever the data manager holds at the moment of the call. They do
        /// not go through ModuleService and take no timeout or callbacks.
        /// </summary>
        public ICollection<ModuleConfigData> GetAllConfigs()
        {
            return dataManager.GetAllConfigs();
        }

        public ICollection<ModuleConfigData> GetConfigsByCodes(ICollection<string> configCodes)
        {
            return dataManager.GetConfigsByCodes(configCodes);
        }

        public ModuleConfigData GetConfigByCode(string configCode)
        {
            return dataManager.GetConfigByCode(configCode);
        }
        #endregion
        #region IVLabPlatformCore 药品接口
        /// <summary>
        /// tags and keyword are passed to the request as given. A null value for either is not
        /// rejected here, which differs from the code-list requests.
        /// </summary>
        public void RequestAllDrugs(ICollection<string> tags, string keyword, int timeOut, int priority, Action<bool, ICollection<ModuleDrugData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleDrugRequest request = new NewModuleDrugRequest(this, tags, keyword, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            // T is inferred as ICollection<ModuleDrugData> from finishedCallback, and that type
            // drives the as cast in the handler.
            service.Start(response => OnHandleDrugResponse("RequestAllDrugs", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Same as RequestAllDrugs, plus pageIndex and pageSize, neither of which is range-checked.
        /// The handler's T is ModuleDrugDataList.
        /// </summary>
        public void RequestAllDrugsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleDrugDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleDrugPageRequest request = new NewModuleDrugPageRequest(this, tags, keyword, pageIndex, pageSize, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleDrugResponse("RequestAllDrugsByPage", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Validation is left to CreateDrugRequestByCodes. On failure only errorCallback runs, with
        /// that builder's message and RequestParamError.
        /// </summary>
        public void RequestDrugsByCodes(ICollection<string> drugCodes, int timeOut, int priority, Action<bool, ICollection<ModuleDrugData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateDrugRequestByCodes(drugCodes, timeOut, priority, ref errorMessage);
            if (request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleDrugResponse("RequestDrugsByCodes", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Follows the same logic as the config handler: RequestParamError for a null or failed
        /// response, an early return when finishedCallback is missing, and (true, null) when the
        /// result is null or not a T.
        /// </summary>
        private void OnHandleDrugResponse<T>(string methodName, AbstractModuleResponse response, Action<bool, T> finishedCallback, Action<ErrorInfo> errorCallback) where T : class
        {
            if (response == null || response.ResponseStatus == false)
            {
                LogUtility.LogWarning("[NewModuleManager] {0} response is null or status error", methodName);
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, "response is null or status error"));
                }
                return;
            }
            if (finishedCallback == null)
            {
                return;
            }

            bool responseStatus = response.ResponseStatus;
            object responseResult = response.ResponseResult;
            if (responseStatus && responseResult != null)
            {
                finishedCallback(responseStatus, response.ResponseResult as T);
            }
            else
            {
                finishedCallback(responseStatus, null);
            }
        }

        /// <summary>
        /// Works like the config builder. One code gives NewModuleDrugCodeRequest. Two up to
        /// MaxCodeCount codes give NewModuleDrugCodesRequest. Zero codes, or more than the limit,
        /// give null and a message.
        /// </summary>
        private NewModuleRequest CreateDrugRequestByCodes(ICollection<string> drugCodes, int timeOut, int priority, ref string errorMessage)
        {
            if (drugCodes == null || drugCodes.Count < 1)
            {
                errorMessage = "request drug codes is empty of null.";
                return null;
            }
            if (drugCodes.Count > ModuleConstants.MaxCodeCount)
            {
                errorMessage = string.Format("request drug codes's count is more than: {0}", ModuleConstants.MaxCodeCount);
                return null;
            }
            NewModuleRequest request;
            if (drugCodes.Count == 1)
            {
                // Count is one here, so a single MoveNext places Current on the only code.
                IEnumerator<string> enumerator = drugCodes.GetEnumerator();
                enumerator.MoveNext();
                request = new NewModuleDrugCodeRequest(this, enumerator.Current, timeOut, priority);
            }
            else
            {
                request = new NewModuleDrugCodesRequest(this, drugCodes, timeOut, priority);
            }
            return request;
        }

        public ICollection<ModuleDrugData> GetAllDrugs()
        {
            return dataManager.GetAllDrugs();
        }

        /// <summary>
        /// classificate is forwarded unchanged, so how null or an unknown classificate is handled
        /// depends on the data manager.
        /// </summary>
        public ICollection<ModuleDrugData> GetClassifiedDrugs(string classificate)
        {
            return dataManager.GetClassifiedDrugs(classificate);
        }

        public ICollection<ModuleDrugData> GetDrugsByCodes(ICollection<string> drugCodes)
        {
            return dataManager.GetDrugsByCodes(drugCodes);
        }

        public ModuleDrugData GetDrugByCode(string drugCode)
        {
            return dataManager.GetDrugByCode(drugCode);
        }
        #endregion
        #region IVLabPlatformCore 语言包接口

        /// <summary>
        /// Reads the manager's own Config instance, so it reflects the latest value written by
        /// SwitchLanguage.
        /// </summary>
        public string LanguageCode
        {
            get
            {
                return Config.LanguageCode;
            }
        }

        /// <summary>
        /// Passing the current code does nothing, so ChangeLanguage is not called again for an
        /// unchanged language. Any other value, including null, is stored and sent on.
        /// </summary>
        public void SwitchLanguage(string languageCode)
        {
            if(languageCode != Config.LanguageCode)
            {
                // Config is updated before the data manager is notified. Anything that reads
                // Config.LanguageCode during ChangeLanguage therefore sees the new code.
                Config.LanguageCode = languageCode;
                dataManager.ChangeLanguage(languageCode);
            }
        }

        /// <summary>
        /// Checks input inline rather than through a builder. A negative priority, a null item, or
        /// an item whose CheckValid returns false reports RequestLanguageFailed. The list variant
        /// reports RequestParamError for the same kinds of input.
        /// </summary>
        public void RequestLanguagePkg(LanguageResItem langResItem, int timeOut, int priority, Action<bool, ModuleLanguagePkgData> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            if(priority < 0 || langResItem == null ||!langResItem.CheckValid())
            {
                if (errorCallback != null)
                    errorCallback(new ErrorInfo(ErrorCode.RequestLanguageFailed, "language package parameter is invalid."));
                return;
            }
            NMLanguagePkgRequest request = new NMLanguagePkgRequest(this, timeOut, priority, langResItem);
            ModuleService service = new ModuleService(this, request);
            // Sent with service.Get, while the list variant uses Post and the other families use
            // Start. The handler's T is ModuleLanguagePkgData.
            service.Get(response => OnHandleLanguagePkgResponse("RequestLanguagePkg", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Validation, including the negative-priority check and filtering out invalid items,
        /// happens in CreateLanguagePkgsRequest. Failures there are reported as RequestParamError,
        /// not RequestLanguageFailed.
        /// </summary>
        public void RequestLanguagePkgs(ICollection<LanguageResItem> langResItems, int timeOut, int priority, Action<bool, ICollection<ModuleLanguagePkgData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMsg = string.Empty;
            NewModuleRequest request = CreateLanguagePkgsRequest(langResItems, timeOut, priority, ref errorMsg);
            if (request == null)
            {
                // The null-conditional form has the same effect as the explicit null checks used
                // elsewhere: without an errorCallback, the failure is silent.
                errorCallback?.Invoke(new ErrorInfo(ErrorCode.RequestParamError, errorMsg));
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Post(response => OnHandleLanguagePkgResponse("RequestLanguagePkgs", response, finishedCallback, errorCallback), errorCallback);
        }

        public ModuleLanguagePkgData GetLanguagePkg(string code)
        {
            return dataManager.GetLanguagePkg(code);
        }

        /// <summary>
        /// Differs from the other handlers in two ways. A failed response reports
        /// RequestLanguageFailed, and there is no early return for a missing finishedCallback,
        /// because ?.Invoke skips a null delegate instead. What the caller observes is the same.
        /// </summary>
        private void OnHandleLanguagePkgResponse<T>(string methodName, AbstractModuleResponse response, Action<bool, T> finishedCallback, Action<ErrorInfo> errorCallback) where T:class
        {
            if (response == null || response.ResponseStatus == false)
            {
                LogUtility.LogWarning("[NewModuleManager] {0} response is null or status error", methodName);
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestLanguageFailed, "response is null or status error"));
                }
                return;
            }

            bool responseStatus = response.ResponseStatus;
            object responseResult = response.ResponseResult;
            if (responseStatus && responseResult != null)
            {
                finishedCallback?.Invoke(responseStatus, response.ResponseResult as T);
            }
            else
            {
                finishedCallback?.Invoke(responseStatus, null);
            }
        }

        /// <summary>
        /// Checks run in this order: negative priority, null or empty input, filtering, then the
        /// count limit on the filtered list. For example, five items with one null and one failing
        /// CheckValid leave three, and those pass if MaxCodeCount is at least three. If all five
        /// are invalid, the message for an empty filtered list is returned instead.
        /// </summary>
        private NewModuleRequest CreateLanguagePkgsRequest(ICollection<LanguageResItem> langResItems, int timeOut, int priority, ref string errorMessage)
        {
            if (priority < 0)
            {
                errorMessage = "priority is negative.";
                return null;
            }
            if (langResItems == null || langResItems.Count < 1)
            {
                errorMessage = "language packages is empty or null.";
                return null;
            }
            // Null or invalid entries are dropped without an error rather than failing the whole
            // call. Only the items that remain are sent to the request.
            List<LanguageResItem> tempItems = new List<LanguageResItem>();
            foreach (LanguageResItem resItem in langResItems)
            {
                if (resItem != null && resItem.CheckValid())
                {
                    tempItems.Add(resItem);
                }
            }
            if (tempItems.Count < 1)
            {
                errorMessage = "effect language packages is empty.";
                return null;
            }
            // The limit is applied after filtering. An input larger than MaxCodeCount can still
            // pass if enough of its items are dropped as invalid.
            if (tempItems.Count > ModuleConstants.MaxCodeCount)
            {
                errorMessage = string.Format("request language packages's count is more than: {0}", ModuleConstants.MaxCodeCount);
                return null;
            }
            // A list request is built even when only one valid item remains. Unlike the code
            // builders, there is no single-item branch here.
            return new NMLanguagePkgListRequest(this, timeOut, priority, tempItems);
        }
        #endregion

        /// <summary>
        /// Assigned only in the constructor. Its members are changed later by SwitchLanguage,
        /// UpdatePlayerVersion and UpdateEngineVersion.
        /// </summary>
        public PlatCoreConfig Config { get; private set; }

        /// <summary>
        /// Built from the constructor argument's ServiceCfgPath. UpdateConfig later refreshes it
        /// rather than replacing it.
        /// </summary>
        public ModuleServiceRegistry Service { get; private set; }

        public IWebRquestMrCore WebRquest { get; private set; }

        /// <summary>
        /// Exposes the same NewLabDataManager that the Get* methods use, typed as ILabDataManager.
        /// </summary>
        public ILabDataManager DataManager
        {
            get { return dataManager; }
        }

        /// <summary>
        /// Only the registry is refreshed. Config.ServiceCfgPath keeps the path it had before.
        /// </summary>
        public void UpdateConfig(string serviceCfgPath)
        {
            Service.Refresh(serviceCfgPath);
        }

        /// <summary>
        /// Writes to the PlatCoreConfig instance created in the constructor, which is the one the
        /// Config property returns.
        /// </summary>
        public void UpdatePlayerVersion(string playerVersion)
        {
            Config.PlayerVersion = playerVersion;
        }

        public void UpdateEngineVersion(string engineVersion)
        {
            Config.EngineVersion = engineVersion;
        }

        /// <summary>
        /// The stored Config is a new PlatCoreConfig built from config, while the registry reads
        /// config.ServiceCfgPath directly from the argument. A null config therefore fails during
        /// construction.
        /// </summary>
        internal NewModuleManager(IWebRquestMrCore webRquest, PlatCoreConfig config)
        {
            Config = new PlatCoreConfig(config);
            Service = new ModuleServiceRegistry(config.ServiceCfgPath);
            WebRquest = webRquest;

            // Assigned after Config, Service and WebRquest. The data manager and the offline cache
            // setup below both receive this with those members already set.
            dataManager = new NewLabDataManager(this);
            // What the service sends also goes into the offline caches, read by the offline core.
            OfflineDataMgr.SetCacheDir(this);
        }
        #region IVLabPlatformCore 模型接口
        /// <summary>
        /// Filters only by classificate, which is passed on unchecked. T is inferred as
        /// ICollection&lt;ModuleComponentData&gt;.
        /// </summary>
        public void RequestAllComponents(string classificate, int timeOut, int priority, Action<bool, ICollection<ModuleComponentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleComponentRequest request = new NewModuleComponentRequest(this, classificate, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleComponentResponse("RequestAllComponents", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Paged form of RequestAllComponents. The page values are not checked, and the handler's T
        /// is ModuleComponentDataList.
        /// </summary>
        public void RequestAllComponentsByPage(string classificate, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleComponentDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleComponentPageRequest request = new NewModuleComponentPageRequest(this, classificate, pageIndex, pageSize, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleComponentResponse("RequestAllComponentsByPage", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Bad input is rejected by CreateComponentRequestByCodes before any service is built. Only
        /// errorCallback hears about it.
        /// </summary>
        public void RequestComponentsByCodes(ICollection<string> compCodes, int timeOut, int priority, Action<bool, ICollection<ModuleComponentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateComponentRequestByCodes(compCodes, timeOut, priority, ref errorMessage);
            if(request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleComponentResponse("RequestComponentsByCodes", response, finishedCallback, errorCallback), errorCallback);
        }

        public ICollection<ModuleComponentData> GetAllComponents()
        {
            return dataManager.GetAllComponents();
        }

        /// <summary>
        /// classificate is forwarded unchanged, and this class issues no request for it.
        /// </summary>
        public ICollection<ModuleComponentData> GetClassifiedComponents(string classificate)
        {
            return dataManager.GetClassifiedComponents(classificate);
        }

        public ICollection<ModuleComponentData> GetComponentsByCodes(ICollection<string> compCodes)
        {
            return dataManager.GetComponentsByCodes(compCodes);
        }

        public ModuleComponentData GetComponentByCode(string compCode)
        {
            return dataManager.GetComponentByCode(compCode);
        }

        /// <summary>
        /// Same behavior as the other handlers, reporting RequestParamError when the response is
        /// null or its status is false.
        /// </summary>
        private void OnHandleComponentResponse<T>(string methodName, AbstractModuleResponse response, Action<bool, T> finishedCallback, Action<ErrorInfo> errorCallback) where T : class
        {
            if (response == null || response.ResponseStatus == false)
            {
                LogUtility.LogWarning("[NewModuleManager] {0} response is null or status error", methodName);
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, "response is null or status error"));
                }
                return;
            }
            if (finishedCallback == null)
            {
                return;
            }

            bool responseStatus = response.ResponseStatus;
            object responseResult = response.ResponseResult;
            if (responseStatus && responseResult != null)
            {
                finishedCallback(responseStatus, response.ResponseResult as T);
            }
            else
            {
                finishedCallback(responseStatus, null);
            }
        }

        /// <summary>
        /// Same rules as the other code builders. From one up to MaxCodeCount codes are accepted,
        /// and the count picks NewModuleComponentCodeRequest or NewModuleComponentCodesRequest.
        /// </summary>
        private NewModuleRequest CreateComponentRequestByCodes(ICollection<string> compCodes, int timeOut, int priority, ref string errorMessage)
        {
            if (compCodes == null || compCodes.Count < 1)
            {
                errorMessage = "request component codes is empty of null.";
                return null;
            }
            if (compCodes.Count > ModuleConstants.MaxCodeCount)
            {
                errorMessage = string.Format("request component codes's count is more than: {0}", ModuleConstants.MaxCodeCount);
                return null;
            }
            NewModuleRequest request;
            if (compCodes.Count == 1)
            {
                IEnumerator<string> enumerator = compCodes.GetEnumerator();
                enumerator.MoveNext();
                request = new NewModuleComponentCodeRequest(this, enumerator.Current, timeOut, priority);
            }
            else
            {
                request = new NewModuleComponentCodesRequest(this, compCodes, timeOut, priority);
            }
            return request;
        }
        #endregion
        #region IVLabPlatformCore 设备接口
        /// <summary>
        /// Marked Obsolete, so callers get a compiler warning. The lookup by numeric ID still
        /// delegates to the data manager.
        /// </summary>
        [Obsolete("Only work for Module101 platform.")]
        public string GetEquipCodeByID(int equipID)
        {
            return dataManager.GetEquipCodeByID(equipID);
        }

        /// <summary>
        /// tags and keyword are forwarded unchecked. A null for either reaches the request as is.
        /// </summary>
        public void RequestAllEquipments(ICollection<string> tags, string keyword, int timeOut, int priority, Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleEquipmentRequest request = new NewModuleEquipmentRequest(this, tags, keyword, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleEquipmentResponse("RequestAllEquipments", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Paged form of RequestAllEquipments. The handler's T is ModuleEquipmentDataList.
        /// </summary>
        public void RequestAllEquipmentsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleEquipmentDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleEquipmentPageRequest request = new NewModuleEquipmentPageRequest(this, tags, keyword, pageIndex, pageSize, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleEquipmentResponse("RequestAllEquipmentsByPage", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Checks input through CreateEquipmentRequestByCodes and reports failures only through
        /// errorCallback.
        /// </summary>
        public void RequestEquipmentsByCodes(ICollection<string> equipCodes, int timeOut, int priority, Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateEquipmentRequestByCodes(equipCodes, timeOut, priority, ref errorMessage);
            if (request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleEquipmentResponse("RequestEquipmentsByCodes", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Unlike the other requests that take no codes, a null or empty classificates collection
        /// is rejected up front with RequestParamError, and no service is created.
        /// </summary>
        public void RequestClassifyEquipments(ICollection<string> classificates, int timeOut, int priority, Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            if (classificates == null || classificates.Count < 1)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, "request classificates is empty or null."));
                }
                return;
            }
            // SDP101 has no classify request: the classificates are the tag filter of the equipment request.
            NewModuleEquipmentRequest request = new NewModuleEquipmentRequest(this, classificates, null, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleEquipmentResponse("RequestClassifyEquipments", response, finishedCallback, errorCallback), errorCallback);
        }

        public ICollection<ModuleEquipmentData> GetAllEquipments()
        {
            return dataManager.GetAllEquipments();
        }

        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(string classificate)
        {
            return dataManager.GetClassifiedEquipments(classificate);
        }

        /// <summary>
        /// Overload for several classificates. It is a separate data manager call from the
        /// single-string overload above.
        /// </summary>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(ICollection<string> classificates)
        {
            return dataManager.GetClassifiedEquipments(classificates);
        }

        public ICollection<ModuleEquipmentData> GetEquipmentsByCodes(ICollection<string> equipCodes)
        {
            return dataManager.GetEquipmentsByCodes(equipCodes);
        }

        public ModuleEquipmentData GetEquipmentByCode(string equipCode)
        {
            return dataManager.GetEquipmentByCode(equipCode);
        }

        /// <summary>
        /// Returns the abstract metadata type. The concrete object comes from the data manager.
        /// </summary>
        public AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode)
        {
            return dataManager.GetEquipmentMetaDataByCode(equipCode);
        }

        /// <summary>
        /// Same logic as the other handlers. The method name from the caller appears only in the
        /// warning log.
        /// </summary>
        private void OnHandleEquipmentResponse<T>(string methodName, AbstractModuleResponse response, Action<bool, T> finishedCallback, Action<ErrorInfo> errorCallback) where T : class
        {
            if (response == null || response.ResponseStatus == false)
            {
                LogUtility.LogWarning("[NewModuleManager] {0} response is null or status error", methodName);
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, "response is null or status error"));
                }
                return;
            }
            if (finishedCallback == null)
            {
                return;
            }

            bool responseStatus = response.ResponseStatus;
            object responseResult = response.ResponseResult;
            if (responseStatus && responseResult != null)
            {
                finishedCallback(responseStatus, response.ResponseResult as T);
            }
            else
            {
                finishedCallback(responseStatus, null);
            }
        }

        /// <summary>
        /// One equipment code gives NewModuleEquipmentCodeRequest, and two up to MaxCodeCount codes
        /// give NewModuleEquipmentCodesRequest. Zero codes, or more than the limit, return null
        /// with a message.
        /// </summary>
        private NewModuleRequest CreateEquipmentRequestByCodes(ICollection<string> equipCodes, int timeOut, int priority, ref string errorMessage)
        {
            if (equipCodes == null || equipCodes.Count < 1)
            {
                errorMessage = "request equipment codes is empty of null.";
                return null;
            }
            if (equipCodes.Count > ModuleConstants.MaxCodeCount)
            {
                errorMessage = string.Format("request equipment codes's count is more than: {0}", ModuleConstants.MaxCodeCount);
                return null;
            }
            NewModuleRequest request;
            if (equipCodes.Count == 1)
            {
                IEnumerator<string> enumerator = equipCodes.GetEnumerator();
                enumerator.MoveNext();
                request = new NewModuleEquipmentCodeRequest(this, enumerator.Current, timeOut, priority);
            }
            else
            {
                request = new NewModuleEquipmentCodesRequest(this, equipCodes, timeOut, priority);
            }
            return request;
        }
        #endregion
        #region IVLabPlatformCore 安装结构接口
        /// <summary>
        /// tags and keyword are passed to NewModuleInstallationRequest as given. T is
        /// ICollection&lt;ModuleInstallationData&gt;.
        /// </summary>
        public void RequestAllInstallations(ICollection<string> tags, string keyword, int timeOut, int priority, Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleInstallationRequest request = new NewModuleInstallationRequest(this, tags, keyword, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleInstallationResponse("RequestAllInstallations", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Paged form of RequestAllInstallations. The handler's T is ModuleInstallationDataList.
        /// </summary>
        public void RequestAllInstallationsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleInstallationDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleInstallationPageRequest request = new NewModuleInstallationPageRequest(this, tags, keyword, pageIndex, pageSize, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleInstallationResponse("RequestAllInstallationsByPage", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Input is checked by CreateInstallationRequestByCodes. A failure returns before any
        /// service is created.
        /// </summary>
        public void RequestInstallationsByCodes(ICollection<string> installCodes, int timeOut, int priority, Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateInstallationRequestByCodes(installCodes, timeOut, priority, ref errorMessage);
            if (request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleInstallationResponse("RequestInstallationsByCodes", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// This is the only synchronous installation lookup in this class, and it works by a single
        /// code.
        /// </summary>
        public ModuleInstallationData GetInstallationByCode(string installCode)
        {
            return dataManager.GetInstallationByCode(installCode);
        }

        /// <summary>
        /// Same logic as the other handlers, with RequestParamError on a null or failed response.
        /// </summary>
        private void OnHandleInstallationResponse<T>(string methodName, AbstractModuleResponse response, Action<bool, T> finishedCallback, Action<ErrorInfo> errorCallback) where T : class
        {
            if (response == null || response.ResponseStatus == false)
            {
                LogUtility.LogWarning("[NewModuleManager] {0} response is null or status error", methodName);
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, "response is null or status error"));
                }
                return;
            }
            if (finishedCallback == null)
            {
                return;
            }

            bool responseStatus = response.ResponseStatus;
            object responseResult = response.ResponseResult;
            if (responseStatus && responseResult != null)
            {
                finishedCallback(responseStatus, response.ResponseResult as T);
            }
            else
            {
                finishedCallback(responseStatus, null);
            }
        }

        /// <summary>
        /// Same code-count rules as the other builders, choosing NewModuleInstallationCodeRequest
        /// for one code and NewModuleInstallationCodesRequest for more.
        /// </summary>
        private NewModuleRequest CreateInstallationRequestByCodes(ICollection<string> installCodes, int timeOut, int priority, ref string errorMessage)
        {
            if (installCodes == null || installCodes.Count < 1)
            {
                errorMessage = "request installation codes is empty of null.";
                return null;
            }
            if (installCodes.Count > ModuleConstants.MaxCodeCount)
            {
                errorMessage = string.Format("request installation codes's count is more than: {0}", ModuleConstants.MaxCodeCount);
                return null;
            }
            NewModuleRequest request;
            if (installCodes.Count == 1)
            {
                IEnumerator<string> enumerator = installCodes.GetEnumerator();
                enumerator.MoveNext();
                request = new NewModuleInstallationCodeRequest(this, enumerator.Current, timeOut, priority);
            }
            else
            {
                request = new NewModuleInstallationCodesRequest(this, installCodes, timeOut, priority);
            }
            return request;
        }
        #endregion
        #region IVLabPlatformCore 资源接口
        /// <summary>
        /// resType is forwarded unchecked. T is ICollection&lt;ModuleResourceData&gt;.
        /// </summary>
        public void RequestAllResources(string resType, int timeOut, int priority, Action<bool, ICollection<ModuleResourceData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleResourcesRequest request = new NewModuleResourcesRequest(this, resType, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleResourceResponse("RequestAllResources", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Paged form of RequestAllResources. The handler's T is ModuleResourceDataList.
        /// </summary>
        public void RequestAllResourcesByPage(string resType, uint pageIndex, uint pageSize, int timeOut, int priority, Action<bool, ModuleResourceDataList> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            NewModuleResourcesByPageRequest request = new NewModuleResourcesByPageRequest(this, resType, pageIndex, pageSize, timeOut, priority);
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleResourceResponse("RequestAllResourcesByPage", response, finishedCallback, errorCallback), errorCallback);
        }

        public void RequestResourcesByCodes(ICollection<string> resCodes, int timeOut, int priority, Action<bool, ICollection<ModuleResourceData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateResourceRequestByCodes(resCodes, timeOut, priority, ref errorMessage);
            if (request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleResourceResponse("RequestResourcesByCodes", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// Needs both a code and a version, and either one missing fails before any service is
        /// created. The handler's T is a single ModuleResourceData rather than a collection.
        /// </summary>
        public void RequestResourceByCodeForVersion(string resCode, string version, int timeOut, int priority, Action<bool, ModuleResourceData> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateRequestResourceByCodeForVersion(resCode, version, timeOut, priority, ref errorMessage);
            if (request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Start(response => OnHandleResourceResponse("RequestResourceByCodeForVersion", response, finishedCallback, errorCallback), errorCallback);
        }

        /// <summary>
        /// This is the only resource path sent with Post. Items are checked by
        /// CreateRequestResourcesByCodesForVersion, which rejects only null or empty input.
        /// </summary>
        public void RequestResourcesByCodesForVersion(ICollection<ResourceResItem> requestItems, int timeOut, int priority, Action<bool, ICollection<ModuleResourceData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            string errorMessage = string.Empty;
            NewModuleRequest request = CreateRequestResourcesByCodesForVersion(requestItems, timeOut, priority, ref errorMessage);
            if (request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, errorMessage));
                }
                return;
            }
            ModuleService service = new ModuleService(this, request);
            service.Post(response => OnHandleResourceResponse("RequestResourcesByCodesForVersion", response, finishedCallback, errorCallback), errorCallback);
        }

        public ICollection<ModuleResourceData> GetAllResources()
        {
            return dataManager.GetAllResources();
        }

        public ICollection<ModuleResourceData> GetClassifiedResources(string classificate)
        {
            return dataManager.GetClassifiedResources(classificate);
        }

        public ICollection<ModuleResourceData> GetResourcesByCodes(ICollection<string> resCodes)
        {
            return dataManager.GetResourcesByCodes(resCodes);
        }

        public ModuleResourceData GetResourceByCode(string resCode)
        {
            return dataManager.GetResourceByCode(resCode);
        }

        /// <summary>
        /// Used by every resource request. Because T differs per caller (a collection, a page list
        /// or a single item), the as cast yields null whenever the result's type does not match.
        /// </summary>
        private void OnHandleResourceResponse<T>(string methodName, AbstractModuleResponse response, Action<bool, T> finishedCallback, Action<ErrorInfo> errorCallback) where T : class
        {
            if (response == null || response.ResponseStatus == false)
            {
                LogUtility.LogWarning("[NewModuleManager] {0} response is null or status error", methodName);
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.RequestParamError, "response is null or status error"));
                }
                return;
            }
            if (finishedCallback == null)
            {
                return;
            }

            bool responseStatus = response.ResponseStatus;
            object responseResult = response.ResponseResult;
            if (responseStatus && responseResult != null)
            {
                finishedCallback(responseStatus, response.ResponseResult as T);
            }
            else
            {
                finishedCallback(responseStatus, null);
            }
        }

        /// <summary>
        /// One resource code gives NewModuleResourceCodeRequest, and two up to MaxCodeCount codes
        /// give NewModuleResourceCodesRequest. Zero codes, or more than the limit, return null with
        /// a message.
        /// </summary>
        private NewModuleRequest CreateResourceRequestByCodes(ICollection<string> resCodes, int timeOut, int priority, ref string errorMessage)
        {
            if (resCodes == null || resCodes.Count < 1)
            {
                errorMessage = "request resource codes is empty or null.";
                return null;
            }
            if(resCodes.Count > ModuleConstants.MaxCodeCount)
            {
                errorMessage = string.Format("request resource codes's count is more than {0}", ModuleConstants.MaxCodeCount);
                return null;
            }
            NewModuleRequest request;
            if(resCodes.Count == 1)
            {
                IEnumerator<string> enumerator = resCodes.GetEnumerator();
                enumerator.MoveNext();
                request = new NewModuleResourceCodeRequest(this, enumerator.Current, timeOut, priority);
            }
            else
            {
                request = new NewModuleResourceCodesRequest(this, resCodes, timeOut, priority);
            }
            return request;
        }

        /// <summary>
        /// The code is checked before the version. When both are missing, the message names the
        /// code.
        /// </summary>
        private NewModuleRequest CreateRequestResourceByCodeForVersion(string resCode, string version, int timeOut, int priority, ref string errorMessage)
        {
            if(string.IsNullOrEmpty(resCode))
            {
                errorMessage = "request resource code is empty or null.";
                return null;
            }
            if (string.IsNullOrEmpty(version))
            {
                errorMessage = "request resource version is empty or null.";
                return null;
            }
            return new NewModuleResourceCodeVersionRequest(this, resCode, version, timeOut, priority);
        }

        /// <summary>
        /// Only null or an empty collection is rejected. Individual items are not checked, and no
        /// MaxCodeCount limit is applied here, unlike the code-list builders.
        /// </summary>
        private NewModuleRequest CreateRequestResourcesByCodesForVersion(ICollection<ResourceResItem> requestItems, int timeOut, int priority, ref string errorMessage)
        {
            if(requestItems == null || requestItems.Count == 0)
            {
                errorMessage = "request resource items is empty or null.";
                return null;
            }
            return new NewModuleResourceCodesVersionRequest(this, requestItems, timeOut, priority);
        }

        #endregion
    }
}
