/*
 * Keeps in-memory registries, keyed by code, for configs, drugs, components, equipment,
 * installations, resources and language packages, and answers ILabDataManager lookups from them. A
 * by-code lookup checks its dictionary first. For configs, drugs, components, equipment and
 * resources, a miss falls back to loading a module from a local meta file, which is kept only when
 * its metadata's resource type matches. Refresh methods take module descriptors and build data
 * objects with the shared context. They either swap the ModuleData inside an existing wrapper or
 * insert a new wrapper, then push that wrapper into the matching offline cache singleton. Language
 * packages attach to the equipment, drug or component with the same code; other packages live in a
 * separate dictionary, and ChangeLanguage clears all of them so they reload lazily.
 */
using System.Collections.Generic;
using System;
using System.IO;

namespace VLabPlatform
{
    /// <summary>
    /// One dictionary per module kind, all keyed by code. Descriptor-based refreshes keep an
    /// existing wrapper instance and only replace its ModuleData, so wrappers already handed to
    /// callers see the new data.
    /// </summary>
    internal class NewLabDataManager : ILabDataManager
    {
        #region Config
        /// <summary>
        /// 获取全部配置数据库数据。
        /// </summary>
        /// <returns>配置数据。</returns>
        public ICollection<ModuleConfigData> GetAllConfigs()
        {
            // Returns the dictionary's live Values view, not a copy. Later additions show through
            // it, and a lookup that loads a new config while this view is being enumerated makes
            // the enumeration throw.
            return configDict.Values;
        }

        /// <summary>
        /// 根据编码。
        /// </summary>
        /// <returns>配置数据。</returns>
        public ICollection<ModuleConfigData> GetConfigsByCodes(ICollection<string> configCodes)
        {
            // Null or empty input yields null, not an empty list, so callers must check for null.
            if (configCodes == null || configCodes.Count < 1) {
                return null;
            }

            List<ModuleConfigData> configs = new List<ModuleConfigData>();
            // Each code goes through GetConfigByCode, so an unknown code may be loaded from disk
            // and added to configDict as a side effect of this call.
            foreach(string configCode in configCodes) {
                ModuleConfigData configData = GetConfigByCode(configCode);
                // Find compares references, so a code listed twice, such as {"A","A"}, gives one
                // entry. Codes that resolve to nothing are skipped without notice.
                if(configData != null && configs.Find( cd => cd == configData) == null) {
                    configs.Add(configData);
                }
            }

            return configs;
        }

        /// <summary>
        /// 根据编码获取配置数据。
        /// </summary>
        /// <param name="configCode">配置数据编码。</param>
        /// <returns>配置数据。</returns>
        public ModuleConfigData GetConfigByCode(string configCode)
        {
            // The empty check comes before the dictionary access because Dictionary.ContainsKey
            // throws on a null key.
            if(string.IsNullOrEmpty(configCode)) {
                return null;
            }

            if (configDict.ContainsKey(configCode)) {
                return configDict[configCode];
            }

            // On a cache miss the config is loaded from local files; this returns null when no
            // acceptable meta file exists for the code.
            return AddLocalConfigData(configCode);
        }

        /// <summary>
        /// 根据编码加载本地配置数据并返回。
        /// </summary>
        /// <param name="configCode">配置数据编码。</param>
        /// <returns>配置数据如果不本地存在返回Null，否则添加该配置数据并将其返回。</returns>
        internal ModuleConfigData AddLocalConfigData(string configCode)
        {
            // Repeats the caller's guard because this internal method can also be called directly;
            // here the problem is logged before returning null.
            if(string.IsNullOrEmpty(configCode)) {
                LogUtility.LogError("[NewLabDataManager] AddLocalConfigData: configCode is empty or null.");
                return null;
            }

            // An already registered code is returned without touching the disk, so repeated calls
            // return the same wrapper instance.
            if(configDict.ContainsKey(configCode)) {
                return configDict[configCode];
            }

            // The meta path is derived from the context and the code, with METAFILE_NAME as the
            // file-name argument. A missing file ends the load with null and nothing stored.
            string metaFilePath = AbstractModuleMetaData.GetMetaFilePath(context, configCode, METAFILE_NAME);
            if (!File.Exists(metaFilePath)) {
                return null;
            }

            // The descriptor starts with only Code set; Name and Id are filled in from metadata
            // only after the entry has been accepted.
            NewModuleConfig config = new NewModuleConfig { Code = configCode };
            ModuleConfigData configData = new ModuleConfigData(new NewModuleConfigData(context, config));

            // Without metadata the local data cannot be used, and nothing is stored.
            if(configData.MetaData == null) {
                return null;
            }

            // Only metadata whose ResourceType equals RESOURCETYPE_CONFIG is accepted (ordinal
            // string comparison). Another kind of module sharing this code is rejected and not
            // stored.
            if (RESOURCETYPE_CONFIG != configData.MetaData.ResourceType) {
                return null;
            }

            // From here on the code resolves through configDict without disk access.
            configDict[configCode] = configData;

            // This cast is not checked. If the metadata is not a NewModuleConfigMetaData,
            // configMeta is null and the next line throws after the entry has already been added to
            // configDict.
            NewModuleConfigMetaData configMeta = configData.MetaData as NewModuleConfigMetaData;
            // Copies Name and Id from metadata into the descriptor so it matches the loaded
            // module.
            config.Name = configMeta.Name;
            config.Id = configMeta.Id;

            return configData;
        }

        /// <summary>
        /// Unlike GetConfigsByCodes, this only reads configDict and never loads from disk. A null
        /// or empty list yields null.
        /// </summary>
        internal ICollection<ModuleConfigData> GetConfigs(List<NewModuleConfig> configs)
        {
            if (configs == null || configs.Count < 1) {
                return null;
            }
            List<ModuleConfigData> configDatas = new List<ModuleConfigData>();
            foreach (NewModuleConfig config in configs) {
                // Descriptors whose code is not registered drop out. Duplicates are not filtered,
                // so the same code listed twice returns the wrapper twice.
                ModuleConfigData cfgData = GetConfig(config);
                if (cfgData != null) {
                    configDatas.Add(cfgData);
                }
            }
            return configDatas;
        }
        internal ModuleConfigData GetConfig(NewModuleConfig config)
        {
            if (config == null) {
                return null;
            }
            // ContainsKey throws if config.Code is null.
            if (configDict.ContainsKey(config.Code)) {
                return configDict[config.Code];
            }
            return null;

        }

        /// <summary>
        /// Refreshes each descriptor in list order. A later descriptor with the same code replaces
        /// the data from an earlier one.
        /// </summary>
        internal void RefreshConfigs(List<NewModuleConfig> configs)
        {
            if(configs == null || configs.Count < 1) {
                return;
            }
            foreach (NewModuleConfig config in configs) {
                RefreshConfig(config);
            }
        }

        internal void RefreshConfig(NewModuleConfig config)
        {
            if (config == null) {
                return;
            }
           
            string code = config.Code;

            // A fresh data object is built from the descriptor every time, whether or not the code
            // is already known.
            NewModuleConfigData configData = new NewModuleConfigData(context, config);
            // For a known code the wrapper is kept and only its ModuleData is replaced, so
            // references already held by callers pick up the new data.
            if (configDict.ContainsKey(code)) {
                configDict[code].ModuleData = configData;
                // In both branches the offline cache receives the same wrapper instance that
                // configDict holds.
                OfflineConfigCache.Instance.AddOrUpdate(configDict[code]);
                return;
            }
            // A code seen for the first time gets a new wrapper, which is stored and then cached.
            ModuleConfigData moduleConfigData = new ModuleConfigData(configData);
            configDict[code] = moduleConfigData;
            OfflineConfigCache.Instance.AddOrUpdate(moduleConfigData);
        }
        #endregion
        #region Drug
        /// <summary>
        /// 获取全部药品数据库数据。
        /// </summary>
        /// <returns>药品数据库数据。</returns>
        public ICollection<ModuleDrugData> GetAllDrugs()
        {
            // Live view of drugDict; entries added later by lookups or refreshes appear in it.
            return drugDict.Values;
        }

        public ICollection<ModuleDrugData> GetClassifiedDrugs(string classificate)
        {
            // A null or empty classification yields null, not an empty list.
            if (string.IsNullOrEmpty(classificate)) {
                return null;
            }
            List<ModuleDrugData> drugDatas = new List<ModuleDrugData>();
            foreach (var data in drugDict.Values) {
                // The tag must match exactly under List.Contains. For example, "acid" matches Tags
                // ["acid","liquid"] but not ["Acid"]. Drugs with null Tags are skipped.
                if (data.ModuleData.Tags != null &&
                    data.ModuleData.Tags.Contains(classificate)) {
                    drugDatas.Add(data);
                }
            }
            return drugDatas;
        }

        /// <summary>
        /// 根据编码获取药品数据。
        /// </summary>
        /// <param name="drugCodes">药品数据编码。</param>
        /// <returns>药品数据。</returns>
        public ICollection<ModuleDrugData> GetDrugsByCodes(ICollection<string> drugCodes)
        {
            // Null or empty input yields null.
            if (drugCodes == null || drugCodes.Count < 1) {
                return null;
            }

            List<ModuleDrugData> drugs = new List<ModuleDrugData>();
            foreach (string drugCode in drugCodes) {
                // Each code may trigger a disk load through GetDrugByCode.
                ModuleDrugData drugData = GetDrugByCode(drugCode);
                // Duplicate codes collapse by reference, and codes that resolve to nothing are
                // skipped.
                if (drugData != null && drugs.Find(dd => dd==drugData) == null) {
                    drugs.Add(drugData);
                }
            }

            return drugs;
        }

        /// <summary>
        /// 根据编码获取药品数据。
        /// </summary>
        /// <param name="drugCode">药品数据编码。</param>
        /// <returns>药品数据。</returns>
        public ModuleDrugData GetDrugByCode(string drugCode)
        {
            // The guard comes before ContainsKey, which throws on null.
            if (string.IsNullOrEmpty(drugCode)) {
                return null;
            }
            if (drugDict.ContainsKey(drugCode)) {
                return drugDict[drugCode];
            }
            // On a miss the drug is loaded from local files; null means no acceptable drug meta
            // data exists for the code.
            return AddLocalDrugData(drugCode);
        }

        /// <summary>
        /// 根据codes在本地加载data并入字典，如果有tags则添加。
        /// </summary>
        /// <param name="drugCode"></param>
        /// <param name="drugName"></param>
        /// <param name="tags"></param>
        /// <param name="localDrugData"></param>本地化数据，使用该方法将完成本地化数据迁移任务。
        [Obsolete("老旧版本的本地模式已经废弃")]
        public void RefreshLocalDrug(string drugCode, string drugName, List<string> tags, DrugData localDrugData)
        {
            // drugName is used only in log messages and as the new descriptor's Name.
            if (string.IsNullOrEmpty(drugCode)) {
                LogUtility.LogError("[NewLabDataManager] RefreshLocalDrug: {0}'s drugCode is empty or null.", drugName);
                return;
            }
            // An empty tag list rejects the whole call, even when the code is already registered.
            if (tags == null || tags.Count < 1) {
                LogUtility.LogError("[NewLabDataManager] RefreshLocalDrug: {0}'s tags is empty or null.", drugName);
                return;
            }
            // Tags are merged without duplicates. For example, existing ["a"] plus incoming
            // ["a","b"] gives ["a","b"]. The DrugData argument is not used in this branch.
            if (drugDict.ContainsKey(drugCode)) {// 如果已经加入忽略版本直接添加tags。
                foreach (string tag in tags) {
                    var drugData = drugDict[drugCode];
                    if (!drugData.ModuleData.Tags.Contains(tag)) {
                        drugData.ModuleData.Tags.Add(tag);
                    }
                }
                return;
            }
            // 先加入drugDict然后在进行版本，数据设置。
            NewModuleDrug localManager = new NewModuleDrug { Code = drugCode, Name = drugName, Tags = new List<string>() };
            localManager.Tags.AddRange(tags);
            // RefreshDrug builds the data object, stores the wrapper in drugDict and pushes it to
            // the offline drug cache.
            RefreshDrug(localManager);
            if (drugDict.ContainsKey(drugCode)) {
                // The legacy DrugData is attached to the module data only after insertion, so the
                // data object must already exist.
                drugDict[drugCode].ModuleData.LocalDrugData = localDrugData;
                // The version is set on the descriptor only after RefreshDrug has already built
                // and cached the data object from it.
                localManager.Version = "0.0.0.0";
                var localMetaData = drugDict[drugCode].MetaData;
                // Missing metadata is only logged; the entry stays in drugDict and in the offline
                // cache.
                if (localMetaData == null) {
                    LogUtility.LogError("[NewLabDataManager] {0}'s local meta data is null.", drugCode);
                }
            }
        }

        /// <summary>
        /// 根据codes在本地加载data并入字典，如果有tags则添加。
        /// </summary>
        /// <param name="drugCode"></param>
        /// <param name="drugName"></param>
        /// <param name="tags"></param>
        /// <param name="localDrugCfg"></param>本地化数据，使用该方法将完成本地化数据迁移任务。
        [Obsolete("老旧版本的本地模式已经废弃")]
        public void RefreshLocalDrug(string drugCode, string drugName, List<string> tags, AbstractDrugCfg localDrugCfg)
        {
            // Same flow as the DrugData overload, except that an AbstractDrugCfg is attached as
            // LocalDrugCfg.
            if (string.IsNullOrEmpty(drugCode))
            {
                LogUtility.LogError("[NewLabDataManager] RefreshLocalDrug: {0}'s drugCode is empty or null.", drugName);
                return;
            }
            // An empty tag list rejects the call even for a known code.
            if (tags == null || tags.Count < 1)
            {
                LogUtility.LogError("[NewLabDataManager] RefreshLocalDrug: {0}'s tags is empty or null.", drugName);
                return;
            }

            // For a known code only tags are merged, without duplicates; localDrugCfg is not used
            // in this branch.
            if (drugDict.ContainsKey(drugCode))
            {// 如果已经加入忽略版本直接添加tags。
                foreach (string tag in tags)
                {
                    var drugData = drugDict[drugCode];
                    if (!drugData.ModuleData.Tags.Contains(tag))
                    {
                        drugData.ModuleData.Tags.Add(tag);
                    }
                }
                return;
            }
            // 先加入drugDict然后在进行版本，数据设置。
            NewModuleDrug localManager = new NewModuleDrug { Code = drugCode, Name = drugName, Tags = new List<string>() };
            localManager.Tags.AddRange(tags);
            // Inserts the drug into drugDict and the offline drug cache before the config is
            // attached.
            RefreshDrug(localManager);
            if (drugDict.ContainsKey(drugCode))
            {
                // Attached after insertion, on the module data that RefreshDrug just created.
                drugDict[drugCode].ModuleData.LocalDrugCfg = localDrugCfg;
                localManager.Version = "0.0.0.0";
                var localMetaData = drugDict[drugCode].MetaData;
                // Missing metadata is only logged; the new entry stays registered.
                if (localMetaData == null)
                {
                    LogUtility.LogError("[NewLabDataManager] {0}'s local meta data is null.", drugCode);
                }
            }
        }

        /// <summary>
        /// 加载本地药品数据。
        /// </summary>
        /// <param name="drugCode">药品数据编码。</param>
        /// <returns>药品数据如果不存在返回Null，否则添加该药品数据并将其返回。</returns>
        internal ModuleDrugData AddLocalDrugData(string drugCode)
        {
            // Logged before returning null, like the other AddLocal loaders.
            if (string.IsNullOrEmpty(drugCode)) {
                LogUtility.LogError("[NewLabDataManager] AddLocalDrugData: drugCode is empty or null.");
                return null;
            }
            // A registered code is returned as is, without any disk access.
            if (drugDict.ContainsKey(drugCode)) {
                return drugDict[drugCode];
            }
            // A missing meta file ends the load before anything is created or stored.
            string metaFilePath = AbstractModuleMetaData.GetMetaFilePath(context, drugCode, METAFILE_NAME);
            if (!File.Exists(metaFilePath)) {
                return null;
            }
            //此处创建一个物体并使用传递code进行初使化
            NewModuleDrug drug = new NewModuleDrug { Code = drugCode }; 
            // The wrapper is built around a descriptor that so far has only its code.
            ModuleDrugData drugData = new ModuleDrugData(new NewModuleDrugData(context,drug));
            // Stored before the metadata is read: its translation looks the drug up by code.
            drugDict[drugCode] = drugData;
            // The entry was inserted before the checks, so each failed check removes it again;
            // drugDict keeps only drugs that pass both checks.
            if (drugData.MetaData == null) {
                drugDict.Remove(drugCode);
                return null;
            }
            // Only metadata whose resource type is RESOURCETYPE_DRUG is accepted; a config or
            // equipment file sharing the code is rejected.
            if (RESOURCETYPE_DRUG != drugData.MetaData.ResourceType) {
                drugDict.Remove(drugCode);
                return null;
            }
            NewModuleDrugMetaData drugMeta = drugData.MetaData as NewModuleDrugMetaData;
            // Name and Tags from metadata fill the descriptor, so tag filters such as
            // GetClassifiedDrugs work on locally loaded drugs.
            drug.Name = drugMeta.Name;
            drug.Tags = drugMeta.Tags;
            return drugData;
        }

        /// <summary>
        /// Reads drugDict only and never loads from disk. A null or empty list yields null.
        /// </summary>
        internal ICollection<ModuleDrugData> GetDrugs(List<NewModuleDrug> drugs)
        {
            if(drugs == null || drugs.Count < 1) {
                return null;
            }
            List<ModuleDrugData> drugDatas = new List<ModuleDrugData>();
            foreach(var drug in drugs) {
                // Unregistered codes drop out, and duplicate descriptors give duplicate entries.
                ModuleDrugData drugData = GetDrug(drug);
                if (drugData != null) {
                    drugDatas.Add(drugData);
                }
            }
            return drugDatas;
        }

        internal ModuleDrugData GetDrug(NewModuleDrug drug)
        {
            if (drug == null) {
                return null;
            }
            // ContainsKey throws if drug.Code is null.
            if(drugDict.ContainsKey(drug.Code)) {
                return drugDict[drug.Code];
            }
            return null;
        }

        /// <summary>
        /// Applied in order; a repeated code ends up with the data of its last descriptor.
        /// </summary>
        internal void RefreshDrugs(List<NewModuleDrug> drugs)
        {
            if (drugs == null || drugs.Count < 1) {
                return;
            }
            foreach (NewModuleDrug drug in drugs) {
                RefreshDrug(drug);
            }
        }

        internal void RefreshDrug(NewModuleDrug drug)
        {
            if(drug == null) {
                return;
            }
            string code = drug.Code;

            // Built anew on every refresh, even when the code already has a wrapper.
            NewModuleDrugData drugData = new NewModuleDrugData(context, drug);
            if (drugDict.ContainsKey(code)) {
                drugDict[code].ModuleData = drugData;//如果列表中存在则完成对象转换
                // The same wrapper instance goes to the offline drug cache, so cache and
                // dictionary share it.
                OfflineDrugCache.Instance.AddOrUpdate(drugDict[code]);
                return;
            }
            
            // A new code gets a new wrapper, stored and cached in that order.
            ModuleDrugData moduleDrugData = new ModuleDrugData(drugData);
            drugDict[code] = moduleDrugData;
            OfflineDrugCache.Instance.AddOrUpdate(moduleDrugData);
        }

        #endregion Drug

        #region LanguagePkg
        /// <summary>
        /// 根据编码获取语言包数据
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ModuleLanguagePkgData GetLanguagePkg(string code)
        {
            // Null or empty yields null before any lookup.
            if(string.IsNullOrEmpty(code)) {
                return null;
            }
            
            // 1 查询该code是否为器材数据。
            ModuleEquipmentData equipData = GetEquipmentByCode(code);
            // Equipment takes precedence: a code that resolves as equipment never reaches the
            // component or drug checks. GetEquipmentByCode may also load the equipment from disk
            // as a side effect.
            if(equipData != null) {
                // A package already attached is returned. Otherwise one is loaded for the current
                // language and attached to the equipment.
                if(equipData.LanguagePkgData != null) {
                    return equipData.LanguagePkgData;
                }
                // If the local load fails this returns null and does not fall through to the
                // component, drug or langDict checks.
                return AddLocalLanguagePkgData(equipData, code);
            }
            // 2 查询该code是否为轻量级器材（组件）数据。
            ModuleComponentData componentData = GetComponentByCode(code);
            // Reached only when the code is not equipment; a component lookup can itself load from
            // disk.
            if (componentData != null) {
                if (componentData.LanguagePkgData != null) {
                    return componentData.LanguagePkgData;
                }
                // On success the package is attached to the component, so the next call returns it
                // directly.
                return AddLocalLanguagePkgData(componentData, code);
            }
            // 3 查询该code是否为药品数据。
            ModuleDrugData drugData = GetDrugByCode(code);
            // Drug packages are loaded through the drug-specific path in the drug overload of
            // AddLocalLanguagePkgData.
            if (drugData != null) {
                if (drugData.LanguagePkgData != null) {
                    return drugData.LanguagePkgData;
                }
                return AddLocalLanguagePkgData(drugData, code);
            }
            // 4 查询本地语言包词条。
            if (langDict.ContainsKey(code)) {
                return langDict[code];
            }
            return null;
        }

        /// <summary>
        /// 内部使用，切换语言环境后需要重新加载DB的语言包。
        /// 1.清空已加载的语言包。
        /// 2.重新加载DB的语言包。
        /// </summary>
        /// <param name="languageCode"></param>
        public void ChangeLanguage(string languageCode)
        {
            // Clearing the package on every equipment, drug and component makes the next
            // GetLanguagePkg reload it from disk with context.Config.LanguageCode.
            foreach (ModuleEquipmentData equipData in equipCodeDict.Values) {
                equipData.LanguagePkgData = null;
            }
            foreach (ModuleDrugData drugData in drugDict.Values) {
                drugData.LanguagePkgData = null;
            }
            foreach (ModuleComponentData componentData in componentDict.Values) {
                componentData.LanguagePkgData = null;
            }
            // Standalone packages are discarded entirely; GetLanguagePkg does not reload them from
            // disk, so they return only through RefreshLanguagePkg.
            langDict.Clear();
        }

        /// <summary>
        /// 根据编码更新强调到包数据集。
        /// 1.如果该编码是器材则直接思维语言包。
        /// 2.如果该编码非器材则加入内部语言包集合，并判断是否同名，如果同名则进行替换。
        /// </summary>
        /// <param name="languagePkg"></param>
        internal void RefreshLanguagePkg(NMLanguagePkg languagePkg)
        {
            // A null package is ignored, so RefreshLanguagePkgs can pass lists containing null
            // entries.
            if(languagePkg == null) {
                return;
            }
            string code = languagePkg.Code;

            // Language Pkg metaData.
            AbstractLanguagePkgModuleData data = new NMLanguagePkgData(context, languagePkg);
            // if data equip or a component, assign to the class
            ModuleEquipmentData equipData = GetEquipmentByCode(code);
            // Checks run in the order equipment, drug, component; the first kind that resolves the
            // code takes the package. These lookups may load modules from disk.
            if (equipData != null) {
                // An existing package wrapper is kept and only its ModuleData is swapped, so
                // references to it stay valid.
                if(equipData.LanguagePkgData != null) {
                    equipData.LanguagePkgData.ModuleData = data;
                }
                else {
                    equipData.LanguagePkgData = new ModuleLanguagePkgData(data);
                }

                // Any standalone copy under the same code is removed, so a package lives either on
                // a module or in langDict, never in both.
                if (langDict.ContainsKey(code)) {
                    langDict.Remove(code);
                }
                return;
            }

            ModuleDrugData drugData = GetDrugByCode(code);
            if (drugData != null)
            {
                // Drugs get the drug-specific data type instead of the generic one built above.
                data = new NMDrugLanguagePkgData(context, languagePkg);
                if (drugData.LanguagePkgData != null)
                {
                    drugData.LanguagePkgData.ModuleData = data;
                }
                else
                {
                    drugData.LanguagePkgData = new ModuleLanguagePkgData(data);
                }

                // Drops any standalone entry for the code, as in the equipment branch.
                if (langDict.ContainsKey(code))
                {
                    langDict.Remove(code);
                }
                return;
            }

            ModuleComponentData componentData = GetComponentByCode(code);
            if (componentData != null) {
                if(componentData.LanguagePkgData != null) {
                    // Components use the generic data object created before the lookups.
                    componentData.LanguagePkgData.ModuleData = data;
                }
                else {
                    componentData.LanguagePkgData = new ModuleLanguagePkgData(data);
                }

                // Drops any standalone entry for the code, as in the other branches.
                if (langDict.ContainsKey(code)) {
                    langDict.Remove(code);
                }
                return;
            }

            // other condition just put into lanugage dictionary.
            langDict[code] = new ModuleLanguagePkgData(data);
        }

        /// <summary>
        /// Returns the standalone package only when its version string matches exactly. For
        /// example, stored "1.2" with requested "1.2.0" gives null. A null code makes ContainsKey
        /// throw.
        /// </summary>
        internal ModuleLanguagePkgData GetIndeptLanguagePkg(string code, string version)
        {
            if (langDict.ContainsKey(code) && langDict[code].ModuleData.Version == version) {
                return langDict[code];
            }
            return null;
        }

        /// <summary>
        /// A null list is ignored; elements go through RefreshLanguagePkg in order, so later
        /// duplicates win.
        /// </summary>
        internal void RefreshLanguagePkgs(List<NMLanguagePkg> languagePkgs)
        {
            if(languagePkgs == null) {
                return;
            }
            foreach (NMLanguagePkg e in languagePkgs) {
                RefreshLanguagePkg(e);
            }
        }

        /// <summary>
        /// Empty or null input gives an empty array rather than null.
        /// </summary>
        internal ICollection<ModuleLanguagePkgData> GetLanguagePkgs(ICollection<NMLanguagePkg> languagePkgs)
        {
            if (languagePkgs == null || languagePkgs.Count < 1) {
                return new ModuleLanguagePkgData[] { };
            }
            List<ModuleLanguagePkgData> langPkgDatas = new List<ModuleLanguagePkgData>();
            foreach (NMLanguagePkg langPkg in languagePkgs) {
                // Resolves through GetLanguagePkg(string), which may load and attach packages from
                // disk. Codes that resolve to nothing are skipped.
                ModuleLanguagePkgData langPkgData = GetLanguagePkg(langPkg.Code);
                if (langPkgData != null) {
                    langPkgDatas.Add(langPkgData);
                }
            }
            return langPkgDatas;
        }

        /// <summary>
        /// Wrapper for descriptor callers; a null descriptor yields null.
        /// </summary>
        internal ModuleLanguagePkgData GetLanguagePkg(NMLanguagePkg languagePkg)
        {
            if(languagePkg == null) {
                return null;
            }
            return GetLanguagePkg(languagePkg.Code);
        }
         
        /// <summary>
        /// 加载本地语言包数据。
        /// </summary>
        /// <param name="equipData"></param>
        /// <returns></returns>
        internal ModuleLanguagePkgData AddLocalLanguagePkgData(ModuleEquipmentData equipData, string equipCode)
        {
            // Without an owner there is nothing to attach the package to, so no load is attempted.
            if(equipData == null) {
                return null;
            }
            ModuleLanguagePkgData languagePkgData = AddLocalLanguagePkgData(equipCode);
            // Attaches only on success, so a failed load is tried again on the next lookup.
            if (languagePkgData != null) {
                equipData.LanguagePkgData = languagePkgData;
            }
            return languagePkgData;
        }

        internal ModuleLanguagePkgData AddLocalLanguagePkgData(ModuleDrugData drugData, string equipCode)
        {
            if (drugData == null)
            {
                return null;
            }
            // isForDrug true selects the drug-specific package data type.
            ModuleLanguagePkgData languagePkgData = AddLocalLanguagePkgData(equipCode, true);
            if (languagePkgData != null)
            {
                drugData.LanguagePkgData = languagePkgData;
            }
            return languagePkgData;
        }

        internal ModuleLanguagePkgData AddLocalLanguagePkgData(ModuleComponentData componentData, string equipCode)
        {
            if (componentData == null) {
                return null;
            }
            // Loads a generic package and attaches it to the component only when loading succeeds.
            ModuleLanguagePkgData languagePkgData = AddLocalLanguagePkgData(equipCode);
            if (languagePkgData != null) {
                componentData.LanguagePkgData = languagePkgData;
            }
            return languagePkgData;
        }

        /// <summary>
        /// Builds a package for the code in the current language and returns it only if its
        /// metadata loads. It stores nothing itself; the owner-specific overloads attach the
        /// result.
        /// </summary>
        private ModuleLanguagePkgData AddLocalLanguagePkgData(string code, bool isForDrug = false)
        {
            if (string.IsNullOrEmpty(code)) {
                return null;
            }
            // The language is read from the context config at call time, so packages cleared by
            // ChangeLanguage come back in whatever language is configured then.
            NMLanguagePkg languagePkg = new NMLanguagePkg { Code = code, Language = context.Config.LanguageCode };
            AbstractLanguagePkgModuleData data = null;
            if (isForDrug)
            {
                data = new NMDrugLanguagePkgData(context, languagePkg);
            }
            else
            {
                data = new NMLanguagePkgData(context, languagePkg);
            }
            ModuleLanguagePkgData languagePkgData = new ModuleLanguagePkgData(data);
            // Null metadata means no package files exist for this code and language, reported to
            // callers as null.
            if (languagePkgData.MetaData == null) {
                return null;
            }
            return languagePkgData;
        }
        #endregion

        #region Component
        /// <summary>
        /// Live view of componentDict, growing as lookups load components.
        /// </summary>
        public ICollection<ModuleComponentData> GetAllComponents()
        {
            return componentDict.Values;
        }

        /// <summary>
        /// Components are classified by exact equality on Type, not by tag membership as drugs and
        /// equipment are.
        /// </summary>
        public ICollection<ModuleComponentData> GetClassifiedComponents(string classificate)
        {
            if (string.IsNullOrEmpty(classificate)) {
                return null;
            }
            List<ModuleComponentData> compDatas = new List<ModuleComponentData>();
            foreach (var compData in componentDict.Values) {
                // An ordinal string comparison, so "Tube" and "tube" are different
                // classifications.
                if(compData.Type == classificate) {
                    compDatas.Add(compData);
                }
            }
            return compDatas;
        }

        /// <summary>
        /// Unlike drug and config lookups, duplicates are not filtered: {"C1","C1"} returns the
        /// same wrapper twice.
        /// </summary>
        public ICollection<ModuleComponentData> GetComponentsByCodes(ICollection<string> compCodes)
        {
            if (compCodes == null || compCodes.Count < 1) {
                return null;
            }
            List<ModuleComponentData> comps = new List<ModuleComponentData>();
            foreach(string compCode in compCodes) {
                ModuleComponentData compData = GetComponentByCode(compCode);
                if (compData != null) {
                    comps.Add(compData);
                }
            }
            return comps;
        }
        public ModuleComponentData GetComponentByCode(string compCode)
        {
            if(string.IsNullOrEmpty(compCode)) {
                return null;
            }
            if (componentDict.ContainsKey(compCode)) {
                return componentDict[compCode];
            }
            // A miss loads the component from local files, or returns null if none is acceptable.
            return AddLocalComponentData(compCode);
        }

        /// <summary>
        /// Each descriptor is refreshed in order; a repeated code keeps its last data.
        /// </summary>
        internal void RefreshComponents(List<NewModuleComponent> components)
        {
            if(components == null || components.Count < 1) {
                return;
            }
            foreach(NewModuleComponent comp in components) {
                RefreshComponent(comp);
            }
        }

        internal void RefreshComponent(NewModuleComponent component)
        {
            if(component == null) {
                return;
            }
            string code = component.Code;

            // A fresh data object built from the descriptor.
            NewModuleComponentData compData = new NewModuleComponentData(context, component);
            if(componentDict.ContainsKey(code)) {
                // A known code keeps its wrapper and only the data inside is replaced.
                componentDict[code].ModuleData = compData;
                // The offline component cache receives the same wrapper held in componentDict.
                OfflineComponentCache.Instance.AddOrUpdate(componentDict[code]);
                return;
            }
            
            // The first refresh of a code creates, stores and caches a new wrapper.
            ModuleComponentData moduleCompData = new ModuleComponentData(compData);
            componentDict[code] = moduleCompData;
            OfflineComponentCache.Instance.AddOrUpdate(moduleCompData);
        }

        internal ModuleComponentData AddLocalComponentData(string compCode)
        {
            // Logged before returning null.
            if(string.IsNullOrEmpty(compCode)) {
                LogUtility.LogError("[NewLabDataManager] AddLocalComponentData: compCode is empty or null.");
                return null;
            }
            if(componentDict.ContainsKey(compCode)) {
                return componentDict[compCode];
            }
            // A missing meta file ends the load with nothing stored.
            string metaFilePath = AbstractModuleMetaData.GetMetaFilePath(context, compCode, METAFILE_NAME);
            if (!File.Exists(metaFilePath)) {
                return null;
            }
            NewModuleComponent comp = new NewModuleComponent { Code = compCode };
            ModuleComponentData compData = new ModuleComponentData(new NewModuleComponentData(context,comp));
            // Unlike the drug loader, the component is stored only after both checks pass, so
            // nothing has to be removed on failure.
            if(compData.MetaData == null) {
                return null;
            }
            // Only metadata whose resource type is RESOURCETYPE_COMPONENT is accepted.
            if (RESOURCETYPE_COMPONENT != compData.MetaData.ResourceType) {
                return null;
            }
            componentDict[compCode] = compData;
            NewModuleComponentMetaData compMeta = compData.MetaData as NewModuleComponentMetaData;
            // Copies only Name into the descriptor.
            comp.Name = compMeta.Name;
            
            return compData;
        }

        /// <summary>
        /// Goes through GetComponentByCode, so unlike GetDrugs or GetConfigs this may load unknown
        /// codes from disk.
        /// </summary>
        internal ICollection<ModuleComponentData> GetComponents(ICollection<NewModuleComponent> components)
        {
            if (components == null || components.Count < 1) {
                return null;
            }
            List<ModuleComponentData> compDatas = new List<ModuleComponentData>();
            foreach (NewModuleComponent comp in components) {
                ModuleComponentData compData = GetComponentByCode(comp.Code);
                if (compData != null) {
                    compDatas.Add(compData);
                }
            }
            return compDatas;
        }
        #endregion

        /// <summary>
        /// These strings are compared with ordinal equality against MetaData.ResourceType to accept
        /// or reject locally loaded modules.
        /// </summary>
        private const string RESOURCETYPE_EQUIPMENT = "EQUIPMENT";
        private const string RESOURCETYPE_COMPONENT = "COMPONENT";
        private const string RESOURCETYPE_DRUG = "DRUG";
        private const string RESOURCETYPE_CONFIG = "CHEMICAL_CONFIG";
        private const string RESOURCETYPE_RESOURCE = "RESOURCE";
        /// <summary>
        /// Passed as the file-name argument of GetMetaFilePath for configs, drugs, components and
        /// equipment; resources pass RESOURCETYPE_RESOURCE instead.
        /// </summary>
        private const string METAFILE_NAME = null;

        /// <summary>
        /// Handed to every data object the manager creates; set only in the constructor.
        /// </summary>
        protected IVLabPlatContext context;

        /// <summary>
        /// Config and drug wrappers keyed by code, filled by lookups that load from disk and by
        /// refreshes.
        /// </summary>
        protected readonly Dictionary<string, ModuleConfigData> configDict = new Dictionary<string, ModuleConfigData>();
        protected readonly Dictionary<string, ModuleDrugData> drugDict = new Dictionary<string, ModuleDrugData>();

        /// <summary>
        /// Standalone language packages whose code is not equipment, drug or component. Cleared by
        /// ChangeLanguage.
        /// </summary>
        private Dictionary<string, ModuleLanguagePkgData> langDict = new Dictionary<string, ModuleLanguagePkgData>();

        /// <summary>
        /// Component wrappers keyed by code. GetEquipmentMetaDataByCode also consults it as a
        /// fallback.
        /// </summary>
        protected readonly Dictionary<string, ModuleComponentData> componentDict = new Dictionary<string, ModuleComponentData>();

        /// <summary>
        /// Equipment wrappers keyed by code. GetLanguagePkg checks this before components and
        /// drugs.
        /// </summary>
        protected readonly Dictionary<string, ModuleEquipmentData> equipCodeDict = new Dictionary<string, ModuleEquipmentData>();
        /// <summary>
        /// Installations are added only by RefreshInstallation, with no disk fallback. Resources
        /// are keyed by code and loaded lazily from disk.
        /// </summary>
        protected Dictionary<string, ModuleInstallationData> installCodeDict = new Dictionary<string, ModuleInstallationData>();
        protected Dictionary<string, ModuleResourceData> resourceDict = new Dictionary<string, ModuleResourceData>();
        /// <summary>
        /// All dictionaries start empty and fill lazily through lookups and refreshes.
        /// </summary>
        public NewLabDataManager(IVLabPlatContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// 根据Id返回器材Code。
        /// </summary>
        /// <param name="equipID">器材Id。</param>
        /// <returns>器材Code。</returns>
        [Obsolete("Only work for Module101 platform.")]
        public string GetEquipCodeByID(int equipID)
        {
            // Always throws NotImplementedException; callers must use the code-based lookups.
            throw new NotImplementedException("新平台以器材Code为key，无需进行转换，勿使用该接口");
        }

        /// <summary>
        /// 获取全部器材数据。
        /// </summary>
        /// <returns>器材数据集合。</returns>
        public ICollection<ModuleEquipmentData> GetAllEquipments()
        {
            // Live view of equipCodeDict, including equipment loaded lazily by earlier lookups.
            return equipCodeDict.Values;
        }

        /// <summary>
        /// Matches one tag exactly; a null or empty classification yields null.
        /// </summary>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(string classificate)
        {
            if (string.IsNullOrEmpty(classificate)) {
                return null;
            }
            List<ModuleEquipmentData> equipDatas = new List<ModuleEquipmentData>();
            foreach (var data in equipCodeDict.Values) {
                if (data.ModuleData.Tags != null &&
                    data.ModuleData.Tags.Contains(classificate)) {
                    equipDatas.Add(data);
                }
            }
            return equipDatas;
        }

        /// <summary>
        /// Returns equipment that has every requested tag; a null or empty request yields null.
        /// </summary>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(ICollection<string> classificates)
        {
            if (classificates == null || classificates.Count <= 0) {
                return null;
            }

            List<ModuleEquipmentData> retList = new List<ModuleEquipmentData>();
            foreach (ModuleEquipmentData data in equipCodeDict.Values) {
                List<string> listTag = data.ModuleData.Tags;
                // Raw counts are compared before the tag checks. For example, a request for
                // {"glass","heat"} skips any equipment with fewer than two tags.
                if (listTag != null && listTag.Count > 0 && listTag.Count >= classificates.Count) {
                    bool containsAll = true;
                    // Stops at the first missing tag. {"glass","heat"} matches Tags
                    // ["glass","heat","tool"] but not ["glass","tool"].
                    foreach (string s in classificates) {
                        if (!listTag.Contains(s)) {
                            containsAll = false;
                            break;
                        }
                    }
                    if (containsAll) {
                        retList.Add(data);
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// 根据编码批量获取器材数据集合。
        /// </summary>
        /// <param name="equipCodes">数据编码集合。</param>
        /// <returns>器材数据集合。</returns>
        public ICollection<ModuleEquipmentData> GetEquipmentsByCodes(ICollection<string> equipCodes)
        {
            // Null or empty input yields null.
            if(equipCodes == null || equipCodes.Count < 1) {
                return null;
            }
            List<ModuleEquipmentData> equipments = new List<ModuleEquipmentData>();
            foreach (string equipCode in equipCodes) {
                ModuleEquipmentData equipmentData = GetEquipmentByCode(equipCode);
                // Duplicate codes collapse by reference, and unresolved codes are skipped.
                if (equipmentData != null && equipments.Find(ed => ed==equipmentData) == null) {
                    equipments.Add(equipmentData);
                }
            }
            return equipments;
        }

        /// <summary>
        /// 根据代号获取器材数据。
        /// </summary>
        /// <param name="equipCode">数据编码。</param>
        /// <returns>器材数据。</returns>
        public ModuleEquipmentData GetEquipmentByCode(string equipCode)
        {
            // The guard comes before the dictionary access, which throws on null.
            if(string.IsNullOrEmpty(equipCode)) {
                return null;
            }

            if(equipCodeDict.ContainsKey(equipCode)) {
                return equipCodeDict[equipCode];
            }
            // A miss loads the equipment from local files; null is returned when the code is
            // missing or belongs to another kind.
            return AddLocalEquipmentData(equipCode, false);
        }

        /// <summary>
        /// 根据编码获取器材元数据。
        /// </summary>
        /// <param name="equipCode">器材编码。</param>
        /// <returns>器材元数据。</returns>
        public AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode)
        {
            if (string.IsNullOrEmpty(equipCode)) {
                return null;
            }

            if (equipCodeDict.ContainsKey(equipCode)) {
                // A registered equipment answers without disk access.
                return equipCodeDict[equipCode].MetaData;
            }

            // Tries a local equipment load first. When the meta file describes a component, that
            // call registers the component and returns null.
            ModuleEquipmentData equipData = AddLocalEquipmentData(equipCode, true);
            if (equipData != null) {
                return equipData.MetaData;
            }

            // Falls back to a component, which the previous call may just have registered, and
            // returns its ExtendMetaData as the equipment metadata.
            ModuleComponentData componentData = GetComponentByCode(equipCode);
            if (componentData != null && componentData.MetaData != null) {
                return componentData.MetaData.ExtendMetaData;
            }

            return null;
        }

        /// <summary>
        /// 内部使用，用于在LabData更新完毕后刷新DataManager的数据。
        /// </summary>
        /// <param name="equipmentDatas"></param>
        public void RefreshEquipments(ICollection<ModuleEquipmentData> equipmentDatas)
        {
            // Null or empty input is ignored.
            if (equipmentDatas == null || equipmentDatas.Count < 1) {
                return;
            }
            foreach (ModuleEquipmentData equip in equipmentDatas) {
                RefreshEquipment(equip);
            }
        }

        /// <summary>
        /// Unlike the descriptor overload, this replaces the whole wrapper under its code and does
        /// not update the offline cache.
        /// </summary>
        public void RefreshEquipment(ModuleEquipmentData equipmentData)
        {
            if(equipmentData == null) {
                return;
            }
            // A null Code makes the indexer throw.
            equipCodeDict[equipmentData.Code] = equipmentData;
        }

        /// <summary>
        /// 根据code在本地加载data并入字典（不检查版本号）。
        /// </summary>
        /// <param name="equipCode"></param>
        /// <param name="ignoreType"></param>
        public ModuleEquipmentData AddLocalEquipmentData(string equipCode, bool ignoreType)
        {
            // Logged before returning null.
            if (string.IsNullOrEmpty(equipCode)) {
                LogUtility.LogError("[NewLabDataManager] AddLocalEquipmentData: equipCode is empty or null.");
                return null;
            }

            // A known code returns its existing wrapper without any disk access.
            if (equipCodeDict.ContainsKey(equipCode)) {
                return equipCodeDict[equipCode];
            }

            // A missing meta file ends the load with nothing stored.
            string metaFilePath = AbstractModuleMetaData.GetMetaFilePath(context, equipCode, METAFILE_NAME);
            if (!File.Exists(metaFilePath)) {
                return null;
            }

            // The descriptor starts with only Code set; Version, Name and Tags are copied in once
            // the entry is accepted.
            NewModuleEquipment equip = new NewModuleEquipment { Code = equipCode };
            ModuleEquipmentData equipData = new ModuleEquipmentData(new NewModuleEquipmentData(context, equip));

            // Without metadata nothing is stored.
            if (equipData.MetaData == null) {
                return null;
            }
            // Anything other than RESOURCETYPE_EQUIPMENT is rejected.
            if (RESOURCETYPE_EQUIPMENT != equipData.MetaData.ResourceType) {
                // A component file is registered in componentDict instead, but this method still
                // returns null. Callers such as GetEquipmentMetaDataByCode then find the component
                // on their next lookup.
                if(RESOURCETYPE_COMPONENT == equipData.MetaData.ResourceType) {
                    AddLocalComponentData(equipCode);
                    return null;
                }
                return null;
            }

            // Stored only after the type check; equip.Code equals equipCode here.
            equipCodeDict[equip.Code] = equipData;
            NewModuleEquipmentMetaData equipMeta = equipData.MetaData as NewModuleEquipmentMetaData;
            // Version, Name and Tags come from metadata, so tag filters work on locally loaded
            // equipment.
            equip.Version = equipMeta.Version;
            equip.Name = equipMeta.Name;
            equip.Tags = equipMeta.Tags;

            return equipData;
        }

        /// <summary>
        /// Each descriptor is refreshed in order; a repeated code keeps its last data.
        /// </summary>
        internal void RefreshEquipments(List<NewModuleEquipment> equipments)
        {
            if(equipments == null || equipments.Count < 1) {
                return;
            }
            foreach (NewModuleEquipment equip in equipments) {
                RefreshEquipment(equip);
            }
        }

        internal void RefreshEquipment(NewModuleEquipment equipment)
        {
            if (equipment == null) {
                return;
            }
          
            string code = equipment.Code;

            // A data object built afresh from the descriptor.
            NewModuleEquipmentData equipData = new NewModuleEquipmentData(context, equipment);
            if (equipCodeDict.ContainsKey(code)) {
                equipCodeDict[code].ModuleData = equipData; // 修改内部对象。
                // The offline equipment cache receives the same wrapper instance held in
                // equipCodeDict.
                OfflineEquipmentCache.Instance.AddOrUpdate(equipCodeDict[code]);
                return;
            }
            
            // The first refresh of a code creates, stores and caches a new wrapper.
            ModuleEquipmentData moduleEquipData = new ModuleEquipmentData(equipData);
            equipCodeDict[code] = moduleEquipData;
            OfflineEquipmentCache.Instance.AddOrUpdate(moduleEquipData);
        }

        /// <summary>
        /// Reads equipCodeDict only and never loads from disk. A null or empty list yields null.
        /// </summary>
        internal ICollection<ModuleEquipmentData> GetEquipments(List<NewModuleEquipment> equipments)
        {
            if (equipments == null || equipments.Count < 1) {
                return null;
            }
            List<ModuleEquipmentData> equipDatas = new List<ModuleEquipmentData>();
            foreach(NewModuleEquipment equip in equipments) {
                ModuleEquipmentData equipData = GetEquipment(equip);
                if (equipData != null) {
                    equipDatas.Add(equipData);
                }
            }
            return equipDatas;
        }

        internal ModuleEquipmentData GetEquipment(NewModuleEquipment equipment)
        {
            if (equipment == null) {
                return null;
            }
            // ContainsKey throws if equipment.Code is null.
            if (equipCodeDict.ContainsKey(equipment.Code)) {
                return equipCodeDict[equipment.Code];
            }
            return null;
        }

        /// <summary>
        /// 根据code在本地加载器材data并入字典，如果有tags则添加（不检查版本号）。
        /// </summary>
        /// <param name="equipCode"></param>
        /// <param name="equipName"></param>
        /// <param name="tags"></param>
        private void AddLocalEquipmentNoCheck(string equipCode, string equipName, List<string> tags)
        {
            if (equipCodeDict.ContainsKey(equipCode)) {// 如果已经加入忽略版本直接添加tags。
                foreach (string tag in tags) {
                    var equipData = equipCodeDict[equipCode];
                    if (!equipData.ModuleData.Tags.Contains(tag)) {
                        equipData.ModuleData.Tags.Add(tag);
                    }
                }
                return;
            }

            // 先加入equipCodeDict然后在进行版本，数据设置。
            NewModuleEquipment localManager = new NewModuleEquipment { Code = equipCode, Name = equipName, Tags = new List<string>() };
            // The descriptor gets its own copy of the caller's tags.
            localManager.Tags.AddRange(tags);
            // Stores the new wrapper in equipCodeDict and the offline equipment cache.
            RefreshEquipment(localManager);

            // The version is copied only when metadata loaded; otherwise the descriptor keeps no
            // version.
            if (equipCodeDict.ContainsKey(equipCode) &&
                equipCodeDict[equipCode].MetaData != null) {
                localManager.Version = equipCodeDict[equipCode].MetaData.Version;
            }
        }
        #region Installation
        /// <summary>
        /// 获取全部安装数据库数据。
        /// </summary>
        /// <returns>安装数据。</returns>
        public ICollection<ModuleInstallationData> GetAllInstallations()
        {
            // Live view of installCodeDict, which only RefreshInstallation fills.
            return installCodeDict.Values;
        }

        public ICollection<ModuleInstallationData> GetClassifiedInstallations(string classificate)
        {
            // There is no guard on classificate, which goes straight to List.Contains. A null
            // argument matches only null tags, and an empty string matches only an empty tag.
            List<ModuleInstallationData> instDatas = new List<ModuleInstallationData>();
            foreach (var instData in installCodeDict.Values) {
                if (instData.ModuleData.Tags != null &&
                    instData.ModuleData.Tags.Contains(classificate)) {
                    instDatas.Add(instData);
                }
            }

            return instDatas;
        }

        /// <summary>
        /// Unlike most by-code lookups, empty or null input returns an empty list rather than null.
        /// </summary>
        public ICollection<ModuleInstallationData> GetInstallationsByCodes(ICollection<string> installCodes)
        {
            if (installCodes == null || installCodes.Count < 1) {
                return new List<ModuleInstallationData>();
            }

            List<ModuleInstallationData> installations = new List<ModuleInstallationData>();
            foreach (string installCode in installCodes) {
                // Installations are never loaded from disk, so unrefreshed codes are skipped;
                // duplicates are kept.
                ModuleInstallationData installData = GetInstallationByCode(installCode);
                if (installData != null) {
                    installations.Add(installData);
                }
            }
            return installations;
        }

        public ModuleInstallationData GetInstallationByCode(string installCode)
        {
            if(string.IsNullOrEmpty(installCode)) {
                return null;
            }

            // Only refreshed installations are found; a miss returns null with no fallback.
            if (installCodeDict.ContainsKey(installCode)) {
                return installCodeDict[installCode];
            }

            return null;
        }

        /// <summary>
        /// Each descriptor is refreshed in order; a repeated code keeps its last data.
        /// </summary>
        internal void RefreshInstallations(List<NewModuleInstallation> installations)
        {
            if(installations == null || installations.Count < 1) {
                return;
            }

            foreach (NewModuleInstallation installation in installations) {
                RefreshInstallation(installation);
            }
        }

        internal void RefreshInstallation(NewModuleInstallation installation)
        {
            if (installation == null) {
                return;
            }

            string code = installation.Code;

            // A fresh data object built from the descriptor.
            NewModuleInstallationData installData = new NewModuleInstallationData(context, installation);
            if(installCodeDict.ContainsKey(code)) {
                // A known code keeps its wrapper and only its ModuleData changes.
                installCodeDict[code].ModuleData = installData;
                OfflineInstallCache.Instance.AddOrUpdate(installCodeDict[code]);
                return;
            }
            // The first refresh of a code creates, stores and caches a new wrapper.
            ModuleInstallationData moduleInstallData = new ModuleInstallationData(installData);
            installCodeDict[code] = moduleInstallData;
            OfflineInstallCache.Instance.AddOrUpdate(moduleInstallData);
        }

        /// <summary>
        /// A null or empty list yields an empty list.
        /// </summary>
        internal ICollection<ModuleInstallationData> GetInstallations(List<NewModuleInstallation> installations)
        {
            if(installations == null || installations.Count < 1) {
                return new List<ModuleInstallationData>();
            }
            List<ModuleInstallationData> installDatas = new List<ModuleInstallationData>();
            foreach(NewModuleInstallation install in installations) {
                // Unregistered installations drop out.
                ModuleInstallationData instData = GetInstallation(install);
                if(instData != null) {
                    installDatas.Add(instData);
                }
            }
            return installDatas;
        }

        internal ModuleInstallationData GetInstallation(NewModuleInstallation installation)
        {
            if (installation == null) {
                return null;
            }
            // ContainsKey throws if installation.Code is null.
            if (installCodeDict.ContainsKey(installation.Code)) {
                return installCodeDict[installation.Code];
            }
            return null;
        }
        #endregion

        #region Resource
        /// <summary>
        /// Live view of resourceDict.
        /// </summary>
        public ICollection<ModuleResourceData> GetAllResources()
        {
            return resourceDict.Values;
        }

        /// <summary>
        /// Classifies by exact equality on ModuleData.ConcreteType; a null or empty classification
        /// yields null.
        /// </summary>
        public ICollection<ModuleResourceData> GetClassifiedResources(string classificate)
        {
            if (string.IsNullOrEmpty(classificate)) {
                return null;
            }
            List<ModuleResourceData> resDatas = new List<ModuleResourceData>();
            foreach (var resData in resourceDict.Values) {
                if (resData.ModuleData.ConcreteType == classificate) {
                    resDatas.Add(resData);
                }
            }
            return resDatas;
        }

        /// <summary>
        /// Empty or null input yields an empty list.
        /// </summary>
        public ICollection<ModuleResourceData> GetResourcesByCodes(ICollection<string> resCodes)
        {
            if (resCodes == null || resCodes.Count < 1) {
                return new List<ModuleResourceData>();
            }

            List<ModuleResourceData> resources = new List<ModuleResourceData>();
            foreach (string resCode in resCodes) {
                // May load unknown codes from disk through GetResourceByCode; duplicates are kept.
                ModuleResourceData resData = GetResourceByCode(resCode);
                if (resData != null) {
                    resources.Add(resData);
                }
            }
            return resources;
        }

        public ModuleResourceData GetResourceByCode(string resCode)
        {
            if (string.IsNullOrEmpty(resCode)) {
                return null;
            }

            if (resourceDict.ContainsKey(resCode)) {
                return resourceDict[resCode];
            }

            // A miss loads the resource from local files, or returns null.
            return AddLocalResourceData(resCode);
        }

        internal ModuleResourceData AddLocalResourceData(string resCode)
        {
            // Unlike the other AddLocal loaders, an empty code returns null without logging.
            if(string.IsNullOrEmpty(resCode)) {
                return null;
            }

            if(resourceDict.ContainsKey(resCode)) {
                return resourceDict[resCode];
            }

            // Unlike the other loaders, RESOURCETYPE_RESOURCE is passed as the file-name argument
            // of GetMetaFilePath.
            string metaFilePath = AbstractModuleMetaData.GetMetaFilePath(context, resCode, RESOURCETYPE_RESOURCE);
            if (!File.Exists(metaFilePath)) {
                return null;
            }

            NewModuleResource res = new NewModuleResource { Code = resCode };
            ModuleResourceData resData = new ModuleResourceData(new NewModuleResourceData(context, res));

            // The type test comes before the cast below, so the cast cannot yield null there.
            if(resData.MetaData == null || !(resData.MetaData is NewModuleResourceMetaData)) {
                return null;
            }

            // The resource type must equal RESOURCETYPE_RESOURCE, or nothing is stored.
            if (RESOURCETYPE_RESOURCE != resData.MetaData.ResourceType) {
                return null;
            }

            NewModuleResourceMetaData resMeta = resData.MetaData as NewModuleResourceMetaData;
            // The version is copied before storing. Since the store is the last step, every failed
            // check leaves resourceDict unchanged.
            res.Version = resMeta.Version;

            resourceDict[resCode] = resData;

            return resData;
        }

        /// <summary>
        /// Null or empty input is ignored; otherwise descriptors are refreshed in order.
        /// </summary>
        internal void RefreshResources(List<NewModuleResource> resources)
        {
            if(resources == null || resources.Count < 1) {
                return;
            }

            foreach (NewModuleResource resource in resources) {
                RefreshResource(resource);
            }
        }

        internal void RefreshResource(NewModuleResource resource)
        {
            if(resource == null) {
                return;
            }

            string code = resource.Code;
            // A fresh data object built on every refresh.
            NewModuleResourceData resData = new NewModuleResourceData(context, resource);
            if (resourceDict.ContainsKey(code)) {
                // A known code keeps its wrapper and swaps only the data inside.
                resourceDict[code].ModuleData = resData;
                // The offline resource cache receives the same wrapper held in resourceDict.
                OfflineResCache.Instance.AddOrUpdate(resourceDict[code]);
                return;
            }
            // The first refresh of a code creates, stores and caches a new wrapper.
            ModuleResourceData moduleResData = new ModuleResourceData(resData);
            resourceDict[code] = moduleResData;
            OfflineResCache.Instance.AddOrUpdate(moduleResData);
        }

        /// <summary>
        /// A null or empty collection yields null, unlike GetResourcesByCodes.
        /// </summary>
        internal ICollection<ModuleResourceData> GetResources(ICollection<NewModuleResource> resources)
        {
            if(resources == null || resources.Count < 1) {
                return null;
            }
            List<ModuleResourceData> resDatas = new List<ModuleResourceData>();
            foreach(NewModuleResource res in resources) {
                // Goes through GetResourceByCode, so unknown codes may be loaded from local files.
                ModuleResourceData resData = GetResourceByCode(res.Code);
                if(resData != null) {
                    resDatas.Add(resData);
                }
            }
            return resDatas;
        }
        #endregion
    }
}
