/*
 * Serves both as the platform core for callers and as the context handed to the objects it
 * creates. Every Get method passes its arguments straight to the OldLabDataManager built in the
 * constructor and returns its answer. The component-by-code request and the three working
 * equipment requests follow one pattern. Each builds an old-style request object, wraps it in a
 * ModuleService with this context, and starts it with a response handler plus the caller's
 * errorCallback. Config holds the language, player and engine values that the Update methods and
 * SwitchLanguage change, and SwitchLanguage also passes the new code to the data manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VLab.WebRquest;
using VLabInterface;

namespace VLabPlatform
{
    /// <summary>
    /// Requests, services and the data manager all receive this instance as their IVLabPlatContext.
    /// </summary>
    class OldModuleManager : IVLabPlatformCore, IVLabPlatContext
    {
        /// <summary>
        /// Created once in the constructor and used by every Get method. DataManager exposes the
        /// same object as ILabDataManager.
        /// </summary>
        readonly OldLabDataManager dataManager;

        #region abstract implements
        internal OldModuleManager(IWebRquestMrCore webRquest, PlatCoreConfig config)
        {
            // Config is a new PlatCoreConfig built from the argument, and later language and
            // version updates change this object. The service registry takes its path from the
            // argument directly.
            Config = new PlatCoreConfig(config);
            Service = new ModuleServiceRegistry(config.ServiceCfgPath);
            WebRquest = webRquest;
            // Built after Config, Service and WebRquest are assigned, so the context it receives
            // already exposes them.
            dataManager = new OldLabDataManager(this);
            // The id-to-code table of the old equipments, when the resource folder holds one.
            string oldEquipCfgPath = Config.ResourcePath + "OldEquipInfo.json";
            // The helper is initialized only when the file exists. Otherwise it is left as it is
            // and no error is raised.
            if (System.IO.File.Exists(oldEquipCfgPath))
            {
                OldEquipInfoHelper.Instance.Initialize(oldEquipCfgPath);
            }
        }
        
        public PlatCoreConfig Config { get; }
        public ModuleServiceRegistry Service { get; }
        public IWebRquestMrCore WebRquest { get; }
        
        public ILabDataManager DataManager => dataManager;
        
        /// <summary>
        /// Only the service registry is refreshed; Config.ServiceCfgPath is not changed.
        /// </summary>
        public void UpdateConfig(string serviceCfgPath)
        {
            Service.Refresh(serviceCfgPath);
        }
        
        /// <summary>
        /// This and UpdateEngineVersion only write into Config. Anything reading the context's
        /// Config afterwards sees the new value.
        /// </summary>
        public void UpdatePlayerVersion(string playerVersion)
        {
            Config.PlayerVersion = playerVersion;
        }

        public void UpdateEngineVersion(string engineVersion)
        {
            Config.EngineVersion = engineVersion;
        }
        
        #region Component

        public void RequestAllComponents(string classificate,int timeOut,int priority,
            Action<bool, ICollection<ModuleComponentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestAllComponentsByPage(string classificate, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleComponentDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestComponentsByCodes(ICollection<string> compCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleComponentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // A null or empty code list is reported to errorCallback as InvalidParam, and no
            // request is made. Without an errorCallback the call just returns.
            if (compCodes == null || compCodes.Count < 1)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.InvalidParam, "request component ids is empty of null."));
                }
                return;
            }

            // The request carries this context, the codes, the timeout and the priority.
            // ModuleService runs it with the handler below and the caller's errorCallback.
            var request = new OldModuleComponentRequest(this, compCodes, timeOut, priority);

            var service = new ModuleService(this, request);
            
            service.Start(response =>
            {
                // Failure goes to errorCallback as InvalidParam and finishedCallback is not
                // called. The equipment requests instead report failure through finishedCallback
                // with false.
                if (response.ResponseStatus)
                {
                    // ResponseResult is cast with as, so a result that is not a component
                    // collection arrives as null with status true.
                    finishedCallback?.Invoke(response.ResponseStatus, response.ResponseResult as ICollection<ModuleComponentData>);
                }
                else
                {
                    errorCallback?.Invoke(new ErrorInfo(ErrorCode.InvalidParam, "the response of components list is error"));
                }
            }, errorCallback);
        }

        /// <summary>
        /// Each Get method in this class returns whatever OldLabDataManager returns for the same
        /// arguments.
        /// </summary>
        public ICollection<ModuleComponentData> GetAllComponents()
        {
            return dataManager.GetAllComponents();
        }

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

        #endregion

        #region Config

        public void RequestAllConfigs(int timeOut, int priority,
            Action<bool, ICollection<ModuleConfigData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestAllConfigsByPage(uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleConfigDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestConfigByCode(string configCode, int timeOut, int priority,
            Action<bool, ICollection<ModuleConfigData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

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

        #region Drug

        public void RequestAllDrugs(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleDrugData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestAllDrugsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleDrugDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestDrugsByCodes(ICollection<string> drugCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleDrugData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public ICollection<ModuleDrugData> GetAllDrugs()
        {
            return dataManager.GetAllDrugs();
        }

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

        #region Equipment

        [Obsolete("Only work for Module101 platform.")]
        public string GetEquipCodeByID(int equipID)
        {
            return dataManager.GetEquipCodeByID(equipID);
        }
        
        public void RequestAllEquipments(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Passes null in place of a code list. RequestEquipmentsByCodes rejects null or empty
            // lists before building this same request type.
            var request = new OldModuleEquipmentRequest(this, null, timeOut, priority);

            var service = new ModuleService(this, request);

            service.Start(response =>
            {
                // The method name lets the shared handler's warning say which request failed.
                OnHandleEquipmentResponse("RequestAllEquipments", response, finishedCallback);
            }, errorCallback);
        }

        public void RequestAllEquipmentsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleEquipmentDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestEquipmentsByCodes(ICollection<string> equipCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // Rejected the same way as in RequestComponentsByCodes: InvalidParam through
            // errorCallback and no request.
            if (equipCodes == null || equipCodes.Count < 1)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.InvalidParam, "request equipment ids is empty of null."));
                }
                return;
            }

            var request = new OldModuleEquipmentRequest(this, equipCodes, timeOut, priority);

            var service = new ModuleService(this, request);

            service.Start(response =>
            {
                // Success and failure both go through OnHandleEquipmentResponse, so this request
                // behaves like RequestAllEquipments.
                OnHandleEquipmentResponse("RequestEquipmentsByCodes", response, finishedCallback);
            }, errorCallback);
        }

        /// <summary>
        /// Shared success path for the equipment requests. A null or failed response is logged,
        /// and finishedCallback is called with false and null.
        /// </summary>
        private void OnHandleEquipmentResponse( string methodName, AbstractModuleResponse response , Action<bool, ICollection<ModuleEquipmentData>>  finishedCallback)
        {
            // A null response is caught here, before any of its members is read.
            if (response==null||!response.ResponseStatus)
            {
                LogUtility.LogWarning("[OldModuleManager] {0} response is null or status error", methodName);
                finishedCallback?.Invoke(false, null);
                return;
            }
        
            // Past the check above, the status is true, so with no callback nothing is left to do.
            if (finishedCallback==null)
            {
                return;
            }
        
            if (response.ResponseStatus)
            {
                // The as cast yields null when the result is not an equipment collection, still
                // with status true.
                finishedCallback(response.ResponseStatus, response.ResponseResult as ICollection<ModuleEquipmentData>);
            }
            else
            {
                finishedCallback(response.ResponseStatus, null);
            }
        }
        
        /// <summary>
        /// As with the other equipment requests, on failure finishedCallback is called with false
        /// and null, and an error is logged.
        /// </summary>
        public void RequestClassifyEquipments(ICollection<string> classificates, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            // A null or empty classification list is reported to errorCallback as InvalidParam
            // without building a request.
            if (classificates == null || classificates.Count < 1)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.InvalidParam, "request classificates is empty of null."));
                }
                return;
            }

            // The classify request type carries classification names instead of equipment codes.
            var request = new OldModuleEquipmentClassifyRequest(this, classificates, timeOut, priority);

            var service = new ModuleService(this, request);

            service.Start(response =>
            {
                // On success the cast result is forwarded only when finishedCallback is set. As
                // elsewhere, a result of another type arrives as null.
                if (response.ResponseStatus)
                {
                    if (finishedCallback != null)
                    {
                        finishedCallback(response.ResponseStatus, response.ResponseResult as ICollection<ModuleEquipmentData>);
                    }
                }
                else
                {
                    // Logged at error level, while OnHandleEquipmentResponse logs failures as
                    // warnings.
                    LogUtility.LogError("[OldModuleManager] RequestClassifyEquipments response status error");
                    finishedCallback?.Invoke(response.ResponseStatus, null);
                }
            }, errorCallback);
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
        /// Overload taking several classification names at once, also answered by the data manager.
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
        /// Returns only the metadata part for an equipment code, as the data manager provides it.
        /// </summary>
        public AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode)
        {
            return dataManager.GetEquipmentMetaDataByCode(equipCode);
        }
        #endregion

        #region Installation

        public void RequestAllInstallations(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestAllInstallationsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleInstallationDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestInstallationsByCodes(ICollection<string> installCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public ModuleInstallationData GetInstallationByCode(string installCode)
        {
            return dataManager.GetInstallationByCode(installCode);
        }
        
        #endregion
        
        #region Language

        /// <summary>
        /// Read from Config on each access, so it reflects the last SwitchLanguage.
        /// </summary>
        public string LanguageCode => Config.LanguageCode;

        public void SwitchLanguage(string languageCode)
        {
            // Passing the current code does nothing, so the data manager is told only about real
            // changes.
            if(languageCode != Config.LanguageCode)
            {
                // Config is updated before the data manager is called, so anything it reads from
                // the context during the change already sees the new code.
                Config.LanguageCode = languageCode;
                dataManager.ChangeLanguage(languageCode);
            }
        }

        public void RequestLanguagePkg(LanguageResItem langResItem, int timeOut, int priority, Action<bool, ModuleLanguagePkgData> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();            
        }
        
        public void RequestLanguagePkgs(ICollection<LanguageResItem> langResItems, int timeOut, int priority, Action<bool, ICollection<ModuleLanguagePkgData>> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public ModuleLanguagePkgData GetLanguagePkg(string code)
        {
            return dataManager.GetLanguagePkg(code);
        }
        
        #endregion
        
        #region Resource

        public void RequestAllResources(string resType, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestAllResourcesByPage(string resType, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleResourceDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestResourcesByCodes(ICollection<string> resCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException();
        }

        public void RequestResourceByCodeForVersion(string resCode, string version,
            int timeOut, int priority,
            Action<bool, ModuleResourceData> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException("旧管理平台管模式未实现该接口");
        }

        public void RequestResourcesByCodesForVersion(ICollection<ResourceResItem> requestItems,
            int timeOut, int priority, 
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null)
        {
            throw new NotImplementedException("旧管理平台管模式未实现该接口");
        }

        /// <summary>
        /// Resource lookups follow the same rule: whatever the data manager holds for all
        /// resources, a classification or the given codes.
        /// </summary>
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
        #endregion
        #endregion
    }
}
