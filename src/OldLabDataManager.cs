/*
 * Keeps three in-memory caches keyed by code, one each for components, drugs and equipment. The
 * Refresh methods for components and equipment add entries from a supplied list or update existing
 * ones. The ByCode lookups fall back to reading a lab's unpacked .ndlab JSON file and cache what
 * they build. Paths come from the context's unpack directory for a code, giving root/code.ndlab
 * and root/resource/file. A cache hit returns the existing wrapper, and a refresh replaces only
 * that wrapper's ModuleData, so earlier references stay current. The language members return null
 * or do nothing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal partial class OldLabDataManager : ILabDataManager
    {
        public const string RES_DIR_NAME = "resource";
        public const string NDLAB_FILE_EXTENSION = ".ndlab";
        /// <summary>
        /// Component cache keyed by code; entries come from RefreshComponent or from
        /// GetComponentByCode reading a .ndlab file.
        /// </summary>
        private Dictionary<string, ModuleComponentData> compDict = new Dictionary<string, ModuleComponentData>();
        /// <summary>
        /// Drug cache keyed by code; GetDrugByCode fills it from .ndlab files through
        /// AddDrugDataToDic.
        /// </summary>
        protected Dictionary<string, ModuleDrugData> drugDic = new Dictionary<string, ModuleDrugData>();

        protected IVLabPlatContext context;

        public OldLabDataManager(IVLabPlatContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// A null or empty code returns null, and each path helper below passes that null on
        /// instead of building a path.
        /// </summary>
        protected string GetLabRootDir(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }
            return AbstractModuleMetaData.GetUnpackPath(this.context, code, null);
        }

        protected string GetLabResourceDir(string code)
        {
            string rootDir = GetLabRootDir(code);
            if (string.IsNullOrEmpty(rootDir))
            {
                return null;
            }
            return string.Format("{0}/{1}/", rootDir, RES_DIR_NAME);
        }

        protected string GetLabNdlabFile(string code)
        {
            string rootDir = GetLabRootDir(code);
            if (string.IsNullOrEmpty(rootDir))
            {
                return null;
            }
            // For code ABC under root R, the file is R/ABC.ndlab.
            return string.Format("{0}/{1}{2}", rootDir, code, NDLAB_FILE_EXTENSION);
        }

        protected string ReadNdlabContent(string code)
        {
            string ndlabFile = GetLabNdlabFile(code);
            if (string.IsNullOrEmpty(ndlabFile))
            {
                return null;
            }
            return FileReader.ReadStringFromFile(ndlabFile);
        }

        /// <summary>
        /// Returns default(T), which is null for reference types, when the path cannot be built or
        /// the file reads as empty. Malformed JSON still throws from the deserializer.
        /// </summary>
        protected T ReadNdlabContent<T>(string code)
        {
            string content = ReadNdlabContent(code);
            if (string.IsNullOrEmpty(content))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(content);
        }

        /// <summary>
        /// Reads resource/fileName under the lab root and deserializes it; a missing code, a
        /// missing file name or empty content gives default(T).
        /// </summary>
        protected T ReadLabResource<T>(string code, string fileName)
        {
            string resDir = GetLabResourceDir(code);
            if (string.IsNullOrEmpty(resDir) || string.IsNullOrEmpty(fileName))
            {
                return default(T);
            }
            string content = FileReader.ReadStringFromFile(string.Format("{0}/{1}", resDir, fileName));
            if (string.IsNullOrEmpty(content))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(content);
        }

        /// <summary>
        /// 获取本地所有的实验器材数据 (from Module102)
        /// </summary>
        public System.Collections.Generic.ICollection<ModuleComponentData> GetAllComponents()
        {
            // Returns the dictionary's live value view, so it grows with later lookups and
            // refreshes; changing the cache while enumerating this view throws.
            return this.compDict.Values;
        }

        /// <summary>
        /// 根据分类筛选出满足条件的实验器材
        /// </summary>
        /// <param name="classificate">器材分类</param>
        /// <returns>返回满足筛选条件的实验器材数据信息</returns>
        public System.Collections.Generic.ICollection<ModuleComponentData> GetClassifiedComponents(string classificate)
        {
            // An empty category returns null, while a category that matches nothing returns an
            // empty list.
            if(string.IsNullOrEmpty(classificate))
            {
                return null;
            }

            List<ModuleComponentData> components = new List<ModuleComponentData>();
            foreach(var pair in this.compDict)
            {
                // Matching compares Type by exact, case-sensitive string equality.
                if (pair.Value.Type == classificate)
                {
                    components.Add(pair.Value);
                }
            }
            return components;
        }

        /// <summary>
        /// 根据器材编码获取对应的实验器材数据信息
        /// </summary>
        /// <param name="compCodes">器材编码集合</param>
        /// <returns>返回器材编码对应的实验器材数据信息</returns>
        public System.Collections.Generic.ICollection<ModuleComponentData> GetComponentsByCodes(System.Collections.Generic.ICollection<string> compCodes)
        {
            // Codes that are empty, or that have neither a cached entry nor a readable .ndlab
            // file, are dropped. The result can therefore be shorter than the input, and it keeps
            // input order.
            if (compCodes == null || compCodes.Count < 1)
            {
                return null;
            }
            List<ModuleComponentData> components = new List<ModuleComponentData>();
            foreach (string code in compCodes)
            {
                ModuleComponentData component = GetComponentByCode(code);
                if (component != null)
                {
                    components.Add(component);
                }
            }
            return components;
        }

        /// <summary>
        /// 根据器材编码获取对应的实验器材数据信息
        /// </summary>
        /// <param name="compCode">器材编码集合</param>
        /// <returns>返回器材编码对应的实验器材数据信息</returns>
        public ModuleComponentData GetComponentByCode(string compCode)
        {
            if(string.IsNullOrEmpty(compCode))
            {
                return null;
            }
            // A cache hit skips file access; only a miss reads root/code.ndlab.
            if (compDict.ContainsKey(compCode))
            {
                return this.compDict[compCode];
            }
            //从Module101中读取
            OldModuleEquipmentMeta meta = ReadNdlabContent<OldModuleEquipmentMeta>(compCode);
            if (meta == null)
            {
                return null;
            }
            ModuleComponentData component = new ModuleComponentData(new OldModuleComponentData(this.context, meta));
            // Caching the new wrapper means the next lookup for this code does not read the file
            // again.
            AddCmpDataToDic(component);

            return component;
        }

        /// <summary>
        /// 根据器材列表数据刷新实验器材数据信息 (from Module102)
        /// </summary>
        /// <param name="components">器材数据集合，VModules</param>
        public void RefreshComponents(List<OldModuleEquipment> components)
        {
            if (components == null || components.Count < 1)
            {
                return;
            }
            foreach (OldModuleEquipment item in components)
            {
                RefreshComponent(item);
            }
        }

        /// <summary>
        /// 刷新实验器材数据 (from Module102)
        /// </summary>
        /// <param name="component">器材数据，VModule</param>
        public void RefreshComponent(OldModuleEquipment component)
        {
            // Only entries whose type is exactly VModule become components; all others are ignored
            // here.
            if (component.type != "VModule")
            {
                return;
            }
            OldModuleComponentData moduleData = new OldModuleComponentData(this.context, component);
            // An existing wrapper keeps its identity and only has its ModuleData swapped, so
            // objects handed out earlier see the refreshed data.
            if (this.compDict.ContainsKey(moduleData.Code))
            {
                compDict[moduleData.Code].ModuleData = moduleData;
            }
            else
            {
                ModuleComponentData newData = new ModuleComponentData(moduleData);
                this.compDict[moduleData.Code] = newData;
            }
        }

        /// <summary>
        /// 根据组件数据列表，获取相应的组件数据集合 (from Module102)
        /// </summary>
        /// <param name="components"></param>
        /// <returns></returns>
        internal System.Collections.Generic.ICollection<ModuleComponentData> GetComponents(List<OldModuleEquipment> components)
        {
            if (components == null || components.Count < 1)
            {
                return null;
            }
            List<ModuleComponentData> datas = new List<ModuleComponentData>();
            foreach (OldModuleEquipment item in components)
            {
                // Entries are looked up by their name field, which serves as the code; null
                // entries and blank names are skipped.
                if (item == null || string.IsNullOrEmpty(item.name))
                {
                    continue;
                }
                ModuleComponentData data = GetComponentByCode(item.name);
                if (data != null)
                {
                    datas.Add(data);
                }
            }
            return datas;
        }

        protected void AddCmpDataToDic(ModuleComponentData cmpData)
        {
            // The first entry wins: a code that is already cached is left as it is, and a null
            // argument is ignored.
            if (cmpData == null || this.compDict.ContainsKey(cmpData.Code))
            {
                return;
            }
            this.compDict.Add(cmpData.Code, cmpData);
        }

        /// <summary>
        /// 获取本地所有的药品数据 (from Module102)
        /// </summary>
        public System.Collections.Generic.ICollection<ModuleDrugData> GetAllDrugs()
        {
            return this.drugDic.Values;
        }

        /// <summary>
        /// 根据分类筛选出满足条件的药液
        /// </summary>
        /// <param name="classificate">药液分类</param>
        /// <returns>返回满足筛选条件的药液数据信息</returns>
        public System.Collections.Generic.ICollection<ModuleDrugData> GetClassifiedDrugs(string classificate)
        {
            if (string.IsNullOrEmpty(classificate))
            {
                return null;
            }

            List<ModuleDrugData> drugs = new List<ModuleDrugData>();
            foreach (var pair in this.drugDic)
            {
                // Drugs are classified by tag membership, not by type, and entries with no tags
                // never match.
                if (pair.Value.ModuleData.Tags != null && pair.Value.ModuleData.Tags.Contains(classificate))
                {
                    drugs.Add(pair.Value);
                }
            }
            return drugs;
        }

        /// <summary>
        /// 根据药液编码获取对应的药液数据信息
        /// </summary>
        /// <param name="drugCodes">药液编码集合</param>
        /// <returns>返回药液编码对应的实验器材数据信息</returns>
        public System.Collections.Generic.ICollection<ModuleDrugData> GetDrugsByCodes(System.Collections.Generic.ICollection<string> drugCodes)
        {
            if (drugCodes == null || drugCodes.Count < 0)
            {
                return null;
            }
            List<ModuleDrugData> drugs = new List<ModuleDrugData>();
            foreach (string code in drugCodes)
            {
                ModuleDrugData drug = GetDrugByCode(code);
                if (drug != null)
                {
                    drugs.Add(drug);
                }
            }
            return drugs;
        }

        /// <summary>
        /// 根据药液编码获取对应的药液数据信息
        /// </summary>
        /// <param name="drugCode"></param>
        /// <returns>返回药液编码对应的实验器材数据信息</returns>
        public ModuleDrugData GetDrugByCode(string drugCode)
        {
            if (string.IsNullOrEmpty(drugCode))
            {
                return null;
            }
            if (drugDic.ContainsKey(drugCode))
            {
                return drugDic[drugCode];
            }
            // Drugs use the same .ndlab meta format as equipment; on a cache miss the meta is read
            // and wrapped in OldModuleDrugData.
            OldModuleEquipmentMeta meta = ReadNdlabContent<OldModuleEquipmentMeta>(drugCode);
            if (meta == null)
            {
                return null;
            }

            ModuleDrugData drugData = new ModuleDrugData(new OldModuleDrugData(this.context, meta));
            AddDrugDataToDic(drugData);
            return drugData;
        }

        protected void AddDrugDataToDic(ModuleDrugData drugData)
        {
            if (drugDic == null)
            {
                return;
            }
            // A drug whose code is already cached is not replaced.
            if (drugDic.ContainsKey(drugData.Code))
            {
                return;
            }
            this.drugDic.Add(drugData.Code, drugData);
        }

        #region 器材
        /// <summary>
        /// Equipment cache keyed by code, filled by RefreshEquipments, AddLocalEquipmentData and
        /// GetEquipmentByCode.
        /// </summary>
        private Dictionary<string, ModuleEquipmentData> equipDict = new Dictionary<string, ModuleEquipmentData>();

        /// <summary>
        /// 根据本地器材的ID获取对应的编码
        /// </summary>
        /// <param name="equipID">本地器材的ID</param>
        [Obsolete("Only work for Module101 platform.")]
        public string GetEquipCodeByID(int equipID)
        {
            // Delegates to the shared id table, which returns an empty string before it is
            // initialized or when the id is unknown.
            return OldEquipInfoHelper.Instance.GetEquipCode(equipID);
        }

        /// <summary>
        /// 获取本地所有的实验器材数据 
        /// </summary>
        public ICollection<ModuleEquipmentData> GetAllEquipments()
        {
            return this.equipDict.Values;
        }

        /// <summary>
        /// 根据分类筛选出满足条件的实验器材
        /// </summary>
        /// <param name="classificate">器材分类</param>
        /// <returns>返回满足筛选条件的实验器材数据信息</returns>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(string classificate)
        {
            if (string.IsNullOrEmpty(classificate))
            {
                return null;
            }

            List<ModuleEquipmentData> equips = new List<ModuleEquipmentData>();
            foreach (var pair in this.equipDict)
            {
                // Classification is delegated to the module data; for OldModuleEquipmentData it is
                // an exact match on the record's type field.
                if (pair.Value.ModuleData.IsClassificate(classificate))
                {
                    equips.Add(pair.Value);
                }
            }
            return equips;
        }

        /// <summary>
        /// 筛选器材分类标签
        /// </summary>
        /// <param name="classificates">实验器材标签</param>
        /// <returns></returns>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(ICollection<string> classificates)
        {
            // A null or empty set of categories returns null rather than every entry.
            if (classificates == null || classificates.Count <= 0)
            {
                return null;
            }

            List<ModuleEquipmentData> equips = new List<ModuleEquipmentData>();
            foreach (var pair in this.equipDict)
            {
                // Old data has no tags: each equipment must answer to every classificate.
                bool isFound = true;
                foreach (var item in classificates)
                {
                    if (!pair.Value.ModuleData.IsClassificate(item))
                    {
                        isFound = false;
                        break;
                    }
                }

                if (isFound)
                {
                    equips.Add(pair.Value);
                }
            }
            return equips;
        }

        /// <summary>
        /// 根据器材编码获取对应的实验器材数据信息
        /// </summary>
        /// <param name="equipCodes">器材编码集合</param>
        /// <returns>返回器材编码对应的实验器材数据信息</returns>
        public ICollection<ModuleEquipmentData> GetEquipmentsByCodes(ICollection<string> equipCodes)
        {
            // Same contract as GetComponentsByCodes: unknown codes are dropped, and input order is
            // kept.
            if (equipCodes == null || equipCodes.Count < 1)
            {
                return null;
            }
            List<ModuleEquipmentData> equips = new List<ModuleEquipmentData>();
            foreach (string code in equipCodes)
            {
                ModuleEquipmentData data = GetEquipmentByCode(code);
                if (data != null)
                {
                    equips.Add(data);
                }
            }
            return equips;
        }

        /// <summary>
        /// 根据器材编码获取对应的实验器材数据信息
        /// </summary>
        /// <param name="equipCode">器材编码集合</param>
        /// <returns>返回器材编码对应的实验器材数据信息</returns>
        public ModuleEquipmentData GetEquipmentByCode(string equipCode)
        {
            if (string.IsNullOrEmpty(equipCode))
            {
                return null;
            }
            if (equipDict.ContainsKey(equipCode))
            {
                return equipDict[equipCode];
            }

            OldModuleEquipmentMeta meta = ReadNdlabContent<OldModuleEquipmentMeta>(equipCode);
            if (meta == null)
            {
                return null;
            }

            ModuleEquipmentData equipment = new ModuleEquipmentData(new OldModuleEquipmentData(this.context, meta));
            AddEquipDataToDic(equipment);

            return equipment;
        }

        /// <summary>
        /// 根据编码获取器材的元数据信息
        /// </summary>
        /// <param name="equipCode"></param>
        /// <returns></returns>
        public AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode)
        {
            if (string.IsNullOrEmpty(equipCode))
            {
                return null;
            }
            // A cached entry answers with its own MetaData. On a miss, the meta is built from the
            // .ndlab file, but unlike GetEquipmentByCode nothing is cached.
            if (equipDict.ContainsKey(equipCode))
            {
                return equipDict[equipCode].MetaData;
            }

            OldModuleEquipmentMeta meta = ReadNdlabContent<OldModuleEquipmentMeta>(equipCode);
            if (meta == null)
            {
                return null;
            }
            return new OldModuleEquipmentMetaData(this.context, meta);
        }

        /// <summary>
        /// 根据器材列表数据刷新实验器材数据信息 
        /// </summary>
        /// <param name="equipments">器材数据集合</param>
        public void RefreshEquipments(List<OldModuleEquipment> equipments)
        {
            if (equipments == null || equipments.Count < 1)
            {
                return;
            }

            foreach (OldModuleEquipment item in equipments)
            {
                // Unlike RefreshComponent, every entry is taken whatever its type field holds.
                OldModuleEquipmentData newData = new OldModuleEquipmentData(this.context, item);
                if (this.equipDict.ContainsKey(newData.Code))
                {
                    // As with components, the existing wrapper is kept and only its ModuleData is
                    // replaced.
                    this.equipDict[newData.Code].ModuleData = newData;
                }
                else
                {
                    ModuleEquipmentData equipData = new ModuleEquipmentData(newData);
                    this.equipDict[newData.Code] = equipData;
                }
            }
        }

        /// <summary>
        /// 增加本地模板数据
        /// </summary>
        /// <param name="equipTypeId">本地实验器材的TypeID</param>
        /// <param name="equipCode">器材编码</param>
        /// <returns></returns>
        public ModuleEquipmentData AddLocalEquipmentData(int equipTypeId, string equipCode)
        {
            if (string.IsNullOrEmpty(equipCode))
            {
                LogUtility.LogError("[OldLabDataManager] AddLocalEquipmentData: equipCode is empty or null.");
                return null;
            }
            // Zero is rejected as well as negative ids.
            if (equipTypeId <= 0)
            {
                LogUtility.LogError("[OldLabDataManager] AddLocalEquipmentData: equipTypeId is negative value.");
                return null;
            }

            // An existing code is logged as an error rather than overwritten, unlike the refresh
            // path.
            if (this.equipDict.ContainsKey(equipCode))
            {
                LogUtility.LogError("[OldLabDataManager] AddLocalEquipmentData: module equipment data already exist.");
                return null;
            }

            OldModuleEquipment virtualData = new OldModuleEquipment()
            {
                id = equipTypeId,
                name = equipCode,
            };
            OldModuleEquipmentData moduleData = new OldModuleEquipmentData(this.context, virtualData);
            ModuleEquipmentData equipData = new ModuleEquipmentData(moduleData);
            // A null MetaData is logged as a missing package, and the entry is not cached.
            if (equipData.MetaData == null)
            {
                LogUtility.LogError("[OldLabDataManager] AddLocalEquipmentData: equipment package does not exist: {0}", equipCode);
                return null;
            }

            this.equipDict[moduleData.Code] = equipData;

            // The placeholder record starts with only an id and a name. Version and display name
            // are filled in from the package meta after caching. OldModuleEquipmentData holds this
            // same record and reads its fields on each access, so the cached entry reports the new
            // values.
            virtualData.version = equipData.MetaData.Version;
            virtualData.cname = equipData.MetaData.Name;

            return equipData;
        }

        internal ICollection<ModuleEquipmentData> GetEquipments(List<OldModuleEquipment> equipments)
        {
            if (equipments == null || equipments.Count < 1)
            {
                return null;
            }
            List<ModuleEquipmentData> datas = new List<ModuleEquipmentData>();
            foreach (OldModuleEquipment item in equipments)
            {
                if (item == null || string.IsNullOrEmpty(item.name))
                {
                    continue;
                }
                // Entries are resolved by name, so a cache miss reads the .ndlab file just as
                // GetEquipmentByCode does.
                ModuleEquipmentData data = GetEquipmentByCode(item.name);
                if (data != null)
                {
                    datas.Add(data);
                }
            }
            return datas;
        }

        protected void AddEquipDataToDic(ModuleEquipmentData equipData)
        {
            if (equipData == null || this.equipDict.ContainsKey(equipData.Code))
            {
                return;
            }
            this.equipDict.Add(equipData.Code, equipData);
        }

        #endregion

        #region 多语言
        /// <summary>
        /// Always returns null, because this manager has no language packages.
        /// </summary>
        public ModuleLanguagePkgData GetLanguagePkg(string code)
        {
            return null;
        }

        /// <summary>
        /// Does nothing; languageCode is ignored.
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
        }
        #endregion

    }
}
