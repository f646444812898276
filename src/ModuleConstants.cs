/*
 * Shared constants for the platform: query-parameter keys for requests to the old and new module
 * platforms, the status, component, dependency and resource type strings those platforms use, JSON
 * keys for paged results, and cache folder names. Old-platform values sit in their own region,
 * separate from the new-platform set. Because these are const fields, their values are compiled
 * into every assembly that references them, so changing one needs those callers rebuilt too.
 */
namespace VLabPlatform
{
    public static class ModuleConstants
    {
        public const string ZeroVersion = "0.0.0.0";

        public const int MaxCodeCount = 100000;

        /// <summary>
        /// Subject names are matched exactly as written, so keep these literals unchanged.
        /// </summary>
        public const string SubjectPhysics = "物理";
        public const string SubjectChemistry = "化学";
        

        #region For old
        //Old platform
        public const string OldRequestKeyTernimal = "terminal";
        /// <summary>
        /// The old key OldRequestKeyComponentVersion and the new key
        /// NewRequestKeyMaxComponentVersion hold the same text, "max_player_version", but they are
        /// separate constants, so editing one leaves the other as it is.
        /// </summary>
        public const string OldRequestKeyStatus = "statuses";
        public const string OldRequestKeyComponentVersion = "max_player_version";
        public const string OldRequestKeyCodes = "codes";
        public const string OldRequestKeyClassify = "types";

        /// <summary>
        /// Type values for the old platform; the trailing comments give the category of each.
        /// </summary>
        public const string OldModuleTypeVModule = "VModule"; //设备
        public const string OldModuleTypeGeneric = "Generic";//通用组件
        public const string OldModuleTypeBusiness = "Business";//业务组件
        public const string OldModuleTypeInstallationChe = "InstallationChe";//化学安装
        public const string OldModuleTypeSubEquipment = "SubEquipment"; //化学 设备
        public const string OldModuleTypeInstallationPhy = "InstallationPhy\t"; //物理 安装

        /// <summary>
        /// 等待发布状态的模块都是每月飞车上传的模块
        /// </summary>
        public const string OldModuleStatusWaitPublish = "WAITPUBLISH";
        /// <summary>
        /// These three status strings are identical to the last three new-platform statuses below;
        /// the new set adds DRAFT, DEVELOPING and TESTING ahead of them.
        /// </summary>
        public const string OldModuleStatusPublished = "PUBLISHED";
        public const string OldModuleStatusOnline = "ONLINE";
        #endregion


        /// <summary>
        /// Request new component in new platform
        /// </summary>
        public const string NewRequestKeyPlatform = "platform";
        public const string NewRequestKeyPlatformsType = "platforms_type";
        public const string NewRequestKey_Quality = "quality";
        public const string NewRequestKeyStatus = "status";
        public const string NewRequestKeyMaxComponentVersion = "max_player_version";
        public const string NewRequestKeyMaxEngineVersion = "max_engine_version";
        public const string NewRequestKeyTag = "tag";
        public const string NewRequestKeyKeyword = "key";
        /// <summary>
        /// The platform interfaces document pageIndex as starting at 1 and pageSize as the number
        /// of items per page.
        /// </summary>
        public const string NewRequestKeyPage = "page";
        public const string NewRequestKeyPageSize = "size";
        public const string NewRequestKeyCode = "code";
        public const string NewRequestKeyType = "type";
        public const string NewRequestKeyLanguage = "language";

        /// <summary>
        /// Json keys of paged results
        /// </summary>
        public const string NewJsonKeyItems = "items";
        /// <summary>
        /// A paged result carries its entries under "items" and the count of all matching entries,
        /// not only this page's, under "total_count".
        /// </summary>
        public const string NewJsonKeyTotalCount = "total_count";

        /// <summary>
        /// New module status
        /// </summary>
        public const string NewModuleStatusDraft = "DRAFT";
        public const string NewModuleStatusDeveloping = "DEVELOPING";
        public const string NewModuleStatusTesting = "TESTING";
        public const string NewModuleStatusWaitPublish = "WAITPUBLISH";
        public const string NewModuleStatusPublished = "PUBLISHED";
        public const string NewModuleStatusOnline = "ONLINE";

        /// <summary>
        /// New module component type
        /// </summary>
        public const string NewModuleComponentCore = "CORE";
        public const string NewModuleComponentBusiness = "BUSINESS";

        /// <summary>
        /// New module dependent resource types
        /// </summary>
        public const string NewModuleDependentResource = "RESOURCE";
        /// <summary>
        /// The string values do not always match the constant names: installation dependencies use
        /// "EXP_INSTALLATION" and chemical configs use "CHEMICAL_CONFIG".
        /// </summary>
        public const string NewModuleDependentComponent = "COMPONENT";
        public const string NewModuleDependentEquipment = "EQUIPMENT";
        public const string NewModuleDependentDrug = "DRUG";
        public const string NewModuleDependentInstallation = "EXP_INSTALLATION";
        public const string NewModuleDependentChemicalConfig = "CHEMICAL_CONFIG";

        /// <summary>
        /// New module resource types
        /// </summary>
        public const string NewModuleResourceModel = "MODEL";
        /// <summary>
        /// Effects resources use the value "SPECIAL_EFFECTS", not "EFFECTS".
        /// </summary>
        public const string NewModuleResourceEffects = "SPECIAL_EFFECTS";
        public const string NewModuleResourceOther = "OTHER";

        /// <summary>
        /// New module data dir
        /// </summary>
        public const string NewModuleCacheDir = "NewModule";
        /// <summary>
        /// NewModuleCacheDir and LanguageDirName are folder names, not full paths.
        /// </summary>
        public const string NewModuleMultiKeyName = "ObjName";
        public const string LanguageDirName = "Language";
        /// <summary>
        /// The language code uses an underscore, "zh_CN", not a hyphen.
        /// </summary>
        public const string LANG_CODE_ZH_CN = "zh_CN";
    }
}
