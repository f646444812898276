using System.Collections.Generic;

namespace VLabPlatform
{
    /// <summary>
    /// Module data manager interface
    /// </summary>
    public interface ILabDataManager
    {
        #region Old version interface
        /// <summary>
        /// Get equip code by id, Warn: Can only be used in old version!
        /// </summary>
        /// <param name="equipID"></param>
        [System.Obsolete("Only work for Module101 platform.")]
        string GetEquipCodeByID(int equipID);
        #endregion


        #region Equipment API:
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

        /// <summary>
        /// Get Expand data of module with meta data
        /// </summary>
        AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode);
        #endregion


        #region Component API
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
       

        #region Resource API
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


        #region Installation API
        /// <summary>
        /// Get all installations
        /// </summary>
        ICollection<ModuleInstallationData> GetAllInstallations();

        /// <summary>
        /// Get classified installations
        /// </summary>
        ICollection<ModuleInstallationData> GetClassifiedInstallations(string classificate);

        /// <summary>
        /// Get installations by codes
        /// </summary>
        ICollection<ModuleInstallationData> GetInstallationsByCodes(ICollection<string> installCodes);

        /// <summary>
        /// Get installation by code
        /// </summary>
        ModuleInstallationData GetInstallationByCode(string installCode);
        #endregion


        #region Drug API:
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


        #region Language API:
        /// <summary>
        /// 获取指定语言代码的语言包
        /// </summary>
        ModuleLanguagePkgData GetLanguagePkg(string code);

        /// <summary>
        /// 修改语言代码
        /// </summary>
        /// <param name="languageCode"></param>
        void ChangeLanguage(string languageCode);
        #endregion

    }
}
