using System;
using System.Collections.Generic;
using VLab.WebRquest;
using VLabInterface;

namespace VLabPlatform
{
    /// <summary>
    /// Lab platform interface
    /// </summary>
    public interface IVLabPlatformCore
    {
        /// <summary>
        /// The configs
        /// </summary>
        PlatCoreConfig Config { get; }

        /// <summary>
        /// Lab data manager instance
        /// </summary>
        ILabDataManager DataManager { get; }

        #region Config interface
        /// <summary>
        /// Update config file
        /// </summary>
        /// <param name="cfgPath"></param>
        void UpdateConfig(string cfgPath);

        /// <summary>
        /// Update player's version
        /// </summary>
        /// <param name="playerVersion"></param>
        void UpdatePlayerVersion(string playerVersion);

        /// <summary>
        /// Update engine Version for support old system version, after checked by your self
        /// <note>only support version larger than 1.3.0.0!</note>
        /// </summary>
        /// <param name="engineVersion">Engine version</param>
        void UpdateEngineVersion(string engineVersion);


        /// <summary>
        /// change language
        /// </summary>
        /// <param name="languageCode"></param>
        void SwitchLanguage(string languageCode);
        #endregion


        #region Old version interface
        /// <summary>
        /// Get equip code by id, Warn: Can only be used in old version!
        /// </summary>
        /// <param name="equipID"></param>
        [Obsolete("Only work for Module101 platform.")]
        string GetEquipCodeByID(int equipID);
        #endregion


        #region For Equipment UI and function
        /// <summary>
        /// Request all equipments. Version is "" if lowest version
        /// </summary>
        void RequestAllEquipments(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request all equipment by page
        /// </summary>
        /// <param name="pageIndex">Start 1</param>
        /// <param name="pageSize">Page size</param>
        void RequestAllEquipmentsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleEquipmentDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request equipments by codes, The result list must less or equal 100.
        /// </summary>
        void RequestEquipmentsByCodes(ICollection<string> equipCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request classify equipments
        /// </summary>
        void RequestClassifyEquipments(ICollection<string> classificates, int timeOut,int priority,
            Action<bool, ICollection<ModuleEquipmentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Get all equipments
        /// </summary>
        ICollection<ModuleEquipmentData> GetAllEquipments();

        /// <summary>
        /// Get classified equipments
        /// </summary>
        ICollection<ModuleEquipmentData> GetClassifiedEquipments(string classificate);

        /// <summary>
        /// Get classified equipments
        /// </summary>
        ICollection<ModuleEquipmentData> GetClassifiedEquipments(ICollection<string> classificates);

        /// <summary>
        /// Get equipments by codes
        /// </summary>
        ICollection<ModuleEquipmentData> GetEquipmentsByCodes(ICollection<string> equipCodes);

        /// <summary>
        /// Get equipment by code
        /// </summary>
        ModuleEquipmentData GetEquipmentByCode(string equipCode);
        #endregion


        #region For Equipment:
        /// <summary>
        /// Get Expand data of module with meta data
        /// </summary>
        AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode);
        #endregion



        #region For Component UI and function
        /// <summary>
        /// Request all components. Version is "" if lowest version
        /// </summary>
        /// <param name="classificate"></param>
        void RequestAllComponents(string classificate, int timeOut, int priority,
            Action<bool, ICollection<ModuleComponentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request all components by page
        /// </summary>
        /// <param name="pageIndex">Start 1</param>
        /// <param name="pageSize">Page size</param>
        /// <param name="classificate"></param>
        void RequestAllComponentsByPage(string classificate, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleComponentDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request components by codes, The result list must less or equal 100.
        /// </summary>
        void RequestComponentsByCodes(ICollection<string> compCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleComponentData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Get all components
        /// </summary>
        ICollection<ModuleComponentData> GetAllComponents();

        /// <summary>
        /// Get classified components
        /// </summary>
        ICollection<ModuleComponentData> GetClassifiedComponents(string classificate);

        /// <summary>
        /// Get components by codes
        /// </summary>
        ICollection<ModuleComponentData> GetComponentsByCodes(ICollection<string> compCodes);

        /// <summary>
        /// Get component by code
        /// </summary>
        ModuleComponentData GetComponentByCode(string compCode);
        #endregion



        #region For Resource UI and function
        /// <summary>
        /// Request all resources. Version is "" if lowest version
        /// </summary>
        /// <param name="resType"></param>
        void RequestAllResources(string resType, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request all resources by page
        /// </summary>
        /// <param name="pageIndex">Start 1</param>
        /// <param name="pageSize">Page size</param>
        /// <param name="resType"></param>
        void RequestAllResourcesByPage(string resType, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleResourceDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request resources by codes, The result list must less or equal 100.
        /// </summary>
        void RequestResourcesByCodes(ICollection<string> resCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request resource by code and version
        /// </summary>
        void RequestResourceByCodeForVersion(string resCode, string version, int timeOut, int priority,
            Action<bool, ModuleResourceData> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request resoucre by codes and version
        /// </summary>
        void RequestResourcesByCodesForVersion(ICollection<ResourceResItem> requestItems, int timeOut, int priority,
            Action<bool, ICollection<ModuleResourceData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Get all resources
        /// </summary>
        ICollection<ModuleResourceData> GetAllResources();

        /// <summary>
        /// Get classified resources
        /// </summary>
        ICollection<ModuleResourceData> GetClassifiedResources(string classificate);

        /// <summary>
        /// Get resources by codes
        /// </summary>
        ICollection<ModuleResourceData> GetResourcesByCodes(ICollection<string> resCodes);

        /// <summary>
        /// Get resource by code
        /// </summary>
        ModuleResourceData GetResourceByCode(string resCode);
        #endregion



        #region For Installation UI and function
        /// <summary>
        /// Request all installations. Version is "" if lowest version
        /// </summary>
        void RequestAllInstallations(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request all installations by page
        /// </summary>
        /// <param name="pageIndex">Start 1</param>
        /// <param name="pageSize">Page size</param>
        void RequestAllInstallationsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleInstallationDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request installations by codes, The result list must less or equal 100.
        /// </summary>
        void RequestInstallationsByCodes(ICollection<string> installCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleInstallationData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Get installation by code
        /// </summary>
        ModuleInstallationData GetInstallationByCode(string installCode);
        #endregion



        #region For Drug UI and function
        /// <summary>
        /// Request all drugs. Version is "" if lowest version
        /// </summary>
        void RequestAllDrugs(ICollection<string> tags, string keyword, int timeOut, int priority,
            Action<bool,ICollection<ModuleDrugData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request all drugs by page
        /// </summary>
        /// <param name="pageIndex">Start 1</param>
        /// <param name="pageSize">Page size</param>
        void RequestAllDrugsByPage(ICollection<string> tags, string keyword, uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool,ModuleDrugDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);
       
        /// <summary>
        /// Request drugs by codes, The result list must less or equal 100.
        /// </summary>
        void RequestDrugsByCodes(ICollection<string> drugCodes, int timeOut, int priority,
            Action<bool, ICollection<ModuleDrugData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Get all drugs
        /// </summary>
        ICollection<ModuleDrugData> GetAllDrugs();

        /// <summary>
        /// Get classified drugs
        /// </summary>
        ICollection<ModuleDrugData> GetClassifiedDrugs(string classificate);

        /// <summary>
        /// Get drugs by codes
        /// </summary>
        ICollection<ModuleDrugData> GetDrugsByCodes(ICollection<string> drugCodes);

        /// <summary>
        /// Get drug by code
        /// </summary>
        ModuleDrugData GetDrugByCode(string drugCode);
        #endregion



        #region Config API for chemical configs:
        /// <summary>
        /// Request all chem configs
        /// </summary>
        void RequestAllConfigs(int timeOut, int priority,
            Action<bool, ICollection<ModuleConfigData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request all chem configs by page
        /// </summary>
        void RequestAllConfigsByPage(uint pageIndex, uint pageSize, int timeOut, int priority,
            Action<bool, ModuleConfigDataList> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Request config by code
        /// </summary>
        void RequestConfigByCode(string configCode, int timeOut, int priority,
            Action<bool, ICollection<ModuleConfigData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// Get all configs
        /// </summary>
        ICollection<ModuleConfigData> GetAllConfigs();

        /// <summary>
        /// Get configs by codes
        /// </summary>
        ICollection<ModuleConfigData> GetConfigsByCodes(ICollection<string> configCodes);

        /// <summary>
        /// Get config by code
        /// </summary>
        ModuleConfigData GetConfigByCode(string configCode);
        #endregion


        #region For Language 
        /// <summary>
        /// 请求指定的语言包
        /// </summary>
        void RequestLanguagePkg(LanguageResItem langResItem, int timeOut, int priority,
            Action<bool, ModuleLanguagePkgData> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// 请求一批指定的语言包
        /// </summary>
        void RequestLanguagePkgs(ICollection<LanguageResItem> langResItems, int timeOut, int priority,
            Action<bool, ICollection<ModuleLanguagePkgData>> finishedCallback = null,
            Action<ErrorInfo> errorCallback = null);

        /// <summary>
        /// 获取指定语言代码的语言包
        /// </summary>
        ModuleLanguagePkgData GetLanguagePkg(string code);
        #endregion
    }
}
