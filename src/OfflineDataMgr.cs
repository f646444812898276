/*
 * Serves lab module lookups (equipment, components, drugs, installations, configs, resources and
 * language packages) from six singleton offline caches. Listing methods return each cache's Datas.
 * Filter methods run LINQ or loops over those lists. Single-code lookups return the first item
 * whose Code matches. When a resource or language package is missing, it is built from local
 * metadata files through the context, then attached to its item or added to the resource cache.
 * SetCacheDir must run first so the caches read from the resource path and their items receive the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class OfflineDataMgr : ILabDataManager
    {
        /// <summary>
        /// Supplies the configured language code and the resource path used when building local
        /// language packages and resource metadata; set only by the constructor.
        /// </summary>
        internal IVLabPlatContext context;

        ///////////////////////////////////////////////////////////////////////////////
        //
        //  IListDataManager接口实现
        //
        ///////////////////////////////////////////////////////////////////////////////

        #region  IListDataManager成员

        #region 装备相关

        /// <summary>
        /// 新平台以器材Code为key，所以无需进行转换，此接口无意义
        /// </summary>
        /// <param name="equipID"></param>
        /// <returns></returns>
        [Obsolete("Only work for Module101 platform.")]
        public string GetEquipCodeByID(int equipID)
        {
            throw new NotImplementedException("新平台以器材Code为key，无需进行转换，勿使用该接口");
        }
        #endregion
        #endregion
        #region  索引ICollection<模块>

        /// <summary>
        /// 获取指定分类标识的装备列表
        /// </summary>
        /// <param name="classificate"></param>
        /// <returns></returns>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(string classificate)
        {
            // Keeps items whose module tags contain the given tag; items with no ModuleData or no
            // tag list never match, so an unknown tag yields an empty list, not null.
            var lstEquips = GetAllEquipments();

            return lstEquips.Where(i => i.ModuleData != null && i.ModuleData.Tags != null && i.ModuleData.Tags.Contains(classificate)).ToList();
        }

        /// <summary>
        /// 获取指定分类标识的药品列表
        /// </summary>
        /// <param name="classificate"></param>
        /// <returns></returns>
        public ICollection<ModuleDrugData> GetClassifiedDrugs(string classificate)
        {
            // Same tag test as for equipment, applied to drugs.
            var lstDrugs = GetAllDrugs();

            return lstDrugs.Where(i => i.ModuleData != null && i.ModuleData.Tags != null && i.ModuleData.Tags.Contains(classificate)).ToList();
        }

        /// <summary>
        /// 获取指定分类标识的零件列表
        /// </summary>
        /// <param name="classificate"></param>
        /// <returns></returns>
        public ICollection<ModuleComponentData> GetClassifiedComponents(string classificate)
        {
            // Unlike the other filters, components are matched on their Type field rather than on
            // tags, so the argument here is a type name compared exactly.
            var lstComps = GetAllComponents();

            return lstComps.Where(i => i.Type == classificate).ToList();
        }

        /// <summary>
        /// 获取指定分类标识的装置列表
        /// </summary>
        /// <param name="classificate"></param>
        /// <returns></returns>
        public ICollection<ModuleInstallationData> GetClassifiedInstallations(string classificate)
        {
            // Same tag test as for equipment and drugs, applied to installations.
            var lstInstalls = GetAllInstallations();

            return lstInstalls.Where(i => i.ModuleData != null && i.ModuleData.Tags != null && i.ModuleData.Tags.Contains(classificate)).ToList();
        }

        /// <summary>
        /// 获取指定类型的资源列表
        /// </summary>
        /// <param name="classificate"></param>
        /// <returns></returns>
        public ICollection<ModuleResourceData> GetClassifiedResources(string classificate)
        {
            // Resources are matched on the module's ConcreteType with exact, case-sensitive
            // equality; resources without ModuleData are dropped.
            var lstRes = GetAllResources();

            return lstRes.Where(i => i.ModuleData != null && i.ModuleData.ConcreteType == classificate).ToList();
        }

        /// <summary>
        /// 获取所有器材列表
        /// </summary>
        /// <returns></returns>
        public ICollection<ModuleEquipmentData> GetAllEquipments()
        {
            return OfflineEquipmentCache.Instance.Datas;
        }

        /// <summary>
        /// 获取所有零件列表
        /// </summary>
        /// <returns></returns>
        public ICollection<ModuleComponentData> GetAllComponents()
        {
            return OfflineComponentCache.Instance.Datas;
        }

        /// <summary>
        /// 获取所有药品列表
        /// </summary>
        /// <returns></returns>
        public ICollection<ModuleDrugData> GetAllDrugs()
        {
            return OfflineDrugCache.Instance.Datas;
        }

        /// <summary>
        /// 获取所有配录列表
        /// </summary>
        /// <returns></returns>
        public ICollection<ModuleConfigData> GetAllConfigs()
        {
            return OfflineConfigCache.Instance.Datas;
        }

        /// <summary>
        /// 获取所有装置列表
        /// </summary>
        /// <returns></returns>
        public ICollection<ModuleInstallationData> GetAllInstallations()
        {
            return OfflineInstallCache.Instance.Datas;
        }

        /// <summary>
        /// 获取所有资源列表
        /// </summary>
        /// <returns></returns>
        public ICollection<ModuleResourceData> GetAllResources()
        {
            return OfflineResCache.Instance.Datas;
        }
        #endregion

        #region  多选型<模块>

        /// <summary>
        /// 获取指定多个分类标识的器材列表
        /// </summary>
        /// <param name="classificates"></param>
        /// <returns></returns>
        public ICollection<ModuleEquipmentData> GetClassifiedEquipments(ICollection<string> classificates)
        {
            // 类型为null或者列表大小小于0，不允许查询
            if (classificates == null || classificates.Count <= 0)
                return null;

            // An item is kept only when its tags include every requested tag. Example: tags {acid,
            // glass, heat} with request {acid, heat} is kept; with request {acid, base} the inner
            // loop stops at base and the item is dropped.
            var lstEquips = new List<ModuleEquipmentData>();

            foreach (var equip in GetAllEquipments())
            {
                // An equipment without module data has no tags and is skipped.
                var tags = equip.ModuleData?.Tags;

                // A tag list shorter than the request is rejected without checking each tag, and a
                // missing or empty tag list never matches.
                if (tags != null && tags.Count > 0 && tags.Count >= classificates.Count)
                {
                    // 条件: 是否为集合的子集
                    bool bSubSet = true;

                    foreach (var str in classificates)
                    {
                        // 不是条件子集，跳出
                        if (!tags.Contains(str))
                        {
                            bSubSet = false;
                            break;
                        }
                    }
                    // 是实验标签子集，记录索引
                    if (bSubSet)
                    {
                        lstEquips.Add(equip);
                    }
                }
            }

            return lstEquips;
        }

        #endregion
        #region  单项索引<模块>

        #region  通过code检索
        /// <summary>
        /// 获取指定code的器材
        /// </summary>
        /// <param name="equipCode"></param>
        /// <returns></returns>
        public ModuleEquipmentData GetEquipmentByCode(string equipCode)
        {
            // The cache is copied to a list so List.Find can be used; the first item whose Code
            // equals the argument is returned, or null if none does, using ordinal, case-sensitive
            // comparison.
            var lstData = GetAllEquipments().ToList();

            return lstData.Find(i => i.Code == equipCode);
        }

        /// <summary>
        /// 获取指定code的零件
        /// </summary>
        /// <param name="compCode"></param>
        /// <returns></returns>
        public ModuleComponentData GetComponentByCode(string compCode)
        {
            // Same first-match rule as GetEquipmentByCode, applied to components.
            var lstData = GetAllComponents().ToList();

            return lstData.Find(i => i.Code == compCode);
        }

        /// <summary>
        /// 获取指定code的装置
        /// </summary>
        /// <param name="installCode"></param>
        /// <returns></returns>
        public ModuleInstallationData GetInstallationByCode(string installCode)
        {
            var lstData = GetAllInstallations().ToList();

            return lstData.Find(i => i.Code == installCode);
        }

        /// <summary>
        /// 获取指定code的药品
        /// </summary>
        /// <param name="drugCode"></param>
        /// <returns></returns>
        public ModuleDrugData GetDrugByCode(string drugCode)
        {
            var lstData = GetAllDrugs().ToList();

            return lstData.Find(i => i.Code == drugCode);
        }

        /// <summary>
        /// 获取指定 code 的配录
        /// </summary>
        /// <param name="configCode"></param>
        /// <returns></returns>
        public ModuleConfigData GetConfigByCode(string configCode)
        {
            var lstData = GetAllConfigs().ToList();

            return lstData.Find(i => i.Code == configCode);
        }

        /// <summary>
        /// Looks in the resource cache first; only on a miss does it try to build the resource from
        /// a local metadata file, which yields null when no file exists or its metadata is of the
        /// wrong kind.
        /// </summary>
        public ModuleResourceData GetResourceByCode(string resCode)
        {
            var lstData = GetAllResources().ToList();

            var mode = lstData.ToList().Find(i => i.Code == resCode);

            // 检查sdk包自带资源
            if (mode == null)
                return AddLocalResInfo(resCode);

            return mode;
        }

        /// <summary>
        /// Searches equipment, then components, then drugs, and stops at the first kind holding an
        /// item with this code, even if another kind shares the code. A package already on the item
        /// is reused; otherwise one is built from local files and stored on that item. Returns null
        /// for a null or empty code, an unknown code or a missing local package.
        /// </summary>
        public ModuleLanguagePkgData GetLanguagePkg(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            ModuleEquipmentData equip = GetEquipmentByCode(code);

            if (equip != null)
            {
                if (equip.LanguagePkgData != null)
                    return equip.LanguagePkgData;

                return AddLocalLanguagePkgData(equip, code);
            }

            ModuleComponentData comp = GetComponentByCode(code);

            if (comp != null)
            {
                if (comp.LanguagePkgData != null)
                    return comp.LanguagePkgData;

                return AddLocalLanguagePkgData(comp, code);
            }

            ModuleDrugData drug = GetDrugByCode(code);

            if (drug != null)
            {
                if (drug.LanguagePkgData != null)
                    return drug.LanguagePkgData;

                return AddLocalLanguagePkgData(drug, code);
            }

            return null;
        }

        /// <summary>
        /// 切换语言
        /// 清除平台中引用的所有语言包数据
        /// </summary>
        /// <param name="languageCode"></param>
        public void ChangeLanguage(string languageCode)
        {
            // Clearing each stored package makes the next GetLanguagePkg call rebuild it using
            // context.Config.LanguageCode as it stands at that moment; installations, configs and
            // resources are not touched here.
            foreach (var equip in OfflineEquipmentCache.Instance.Datas)
                equip.LanguagePkgData = null;

            foreach (var drug in OfflineDrugCache.Instance.Datas)
                drug.LanguagePkgData = null;

            foreach (var comp in OfflineComponentCache.Instance.Datas)
                comp.LanguagePkgData = null;
        }

        /// <summary>
        /// The package is stored on the item only when it was built, so a failed build leaves the
        /// item without one and a later lookup tries again.
        /// </summary>
        internal ModuleLanguagePkgData AddLocalLanguagePkgData(ModuleEquipmentData equipData, string equipCode)
        {
            if (equipData == null)
                return null;

            ModuleLanguagePkgData pkgData = AddLocalLanguagePkgData(equipCode);

            if (pkgData != null)
                equipData.LanguagePkgData = pkgData;

            return pkgData;
        }

        /// <summary>
        /// Drug counterpart of the equipment overload; GetLanguagePkg passes the drug's own code as
        /// equipCode.
        /// </summary>
        internal ModuleLanguagePkgData AddLocalLanguagePkgData(ModuleDrugData drugData, string equipCode)
        {
            if (drugData == null)
                return null;

            ModuleLanguagePkgData pkgData = AddLocalLanguagePkgData(equipCode);

            if (pkgData != null)
                drugData.LanguagePkgData = pkgData;
            
            return pkgData;
        }

        internal ModuleLanguagePkgData AddLocalLanguagePkgData(ModuleComponentData componentData, string equipCode)
        {
            if (componentData == null)
                return null;

            ModuleLanguagePkgData pkgData = AddLocalLanguagePkgData(equipCode);

            if (pkgData != null)
                componentData.LanguagePkgData = pkgData;

            return pkgData;
        }

        /// <summary>
        /// Wraps a package request for this code in the configured language; when the wrapper finds
        /// no metadata, there is no local package and null is returned instead of an empty one.
        /// </summary>
        ModuleLanguagePkgData AddLocalLanguagePkgData(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;

            var pkg = new NMLanguagePkg()
            {
                Code = code,
                Language = context.Config.LanguageCode
            };
            var pkgData = new ModuleLanguagePkgData(new NMLanguagePkgData(context, pkg));

            if (pkgData.MetaData == null)
                return null;

            return pkgData;
        }

        /// <summary>
        /// Accepts a local resource only when its metadata file exists, the metadata is a
        /// NewModuleResourceMetaData and its ResourceType is exactly RESOURCE. It then puts the
        /// entry into the resource cache through AddOrUpdate and returns it.
        /// </summary>
        ModuleResourceData AddLocalResInfo(string resCode)
        {
            if (string.IsNullOrEmpty(resCode))
                return null;

            var metaFilePath = AbstractModuleMetaData.GetMetaFilePath(context, resCode, null);

            // 如果资源不在sdk资源包中，返回
            if (!File.Exists(metaFilePath))
                return null;

            var res = new NewModuleResource()
            {
                Code = resCode,
            };
            var resData = new ModuleResourceData(new NewModuleResourceData(context, res));

            // 检查元数据
            if (resData.MetaData == null || !(resData.MetaData is NewModuleResourceMetaData))
                return null;

            // 检查类型是否正确
            if (resData.MetaData.ResourceType != "RESOURCE")
                return null;

            // 补全资源索引字段
            NewModuleResourceMetaData meta = resData.MetaData as NewModuleResourceMetaData;
            // The id and version are copied from the metadata so the cached index entry is complete.
            res.Id = meta.Id;
            res.Version = meta.Version;

            OfflineResCache.Instance.AddOrUpdate(resData, true);

            return resData;
        }

        /// <summary>
        /// Each code goes through GetResourceByCode, so the local fallback applies per code.
        /// Unknown codes are skipped, so the result may be shorter than the input; input order is
        /// kept and duplicate codes repeat. A null collection throws at Count.
        /// </summary>
        public ICollection<ModuleResourceData> GetResourcesByCodes(ICollection<string> resCodes)
        {
            var lstData = new List<ModuleResourceData>(resCodes.Count);

            foreach (var code in resCodes)
            {
                var data = GetResourceByCode(code);
                if (data != null)
                    lstData.Add(data);
            }

            return lstData;
        }
        #endregion

        #region  通过code列表检索
        /// <summary>
        /// 获取code列表中的所有器材
        /// </summary>
        /// <param name="equipCodes"></param>
        /// <returns></returns>
        public ICollection<ModuleEquipmentData> GetEquipmentsByCodes(ICollection<string> equipCodes)
        {
            // The result follows cache order, not the order of the requested codes. Each matching
            // cached item appears once however often its code is listed, and codes with no item
            // are ignored.
            return GetAllEquipments().Where(i => equipCodes.Contains(i.Code)).ToList();
        }

        /// <summary>
        /// 获取code列表中的所有零件
        /// </summary>
        /// <param name="compCodes"></param>
        /// <returns></returns>
        public ICollection<ModuleComponentData> GetComponentsByCodes(ICollection<string> compCodes)
        {
            return GetAllComponents().Where(i => compCodes.Contains(i.Code)).ToList();
        }

        /// <summary>
        /// 获取code列表中的所有装置
        /// </summary>
        /// <param name="installCodes"></param>
        /// <returns></returns>
        public ICollection<ModuleInstallationData> GetInstallationsByCodes(ICollection<string> installCodes)
        {
            return GetAllInstallations().Where(i => installCodes.Contains(i.Code)).ToList();
        }

        /// <summary>
        /// 获取code列表中的所有药品
        /// </summary>
        /// <param name="drugCodes"></param>
        /// <returns></returns>
        public ICollection<ModuleDrugData> GetDrugsByCodes(ICollection<string> drugCodes)
        {
            return GetAllDrugs().Where(i => drugCodes.Contains(i.Code)).ToList();
        }

        /// <summary>
        /// 获取code列表中的所有配方
        /// </summary>
        /// <param name="configCodes"></param>
        /// <returns></returns>
        public ICollection<ModuleConfigData> GetConfigsByCodes(ICollection<string> configCodes)
        {
            return GetAllConfigs().Where(i => configCodes.Contains(i.Code)).ToList();
        }


        #endregion

        #region 分类对应的算法
        /// <summary>
        /// 获取指定code的器材元数据
        /// </summary>
        /// <param name="equipCode"></param>
        /// <returns></returns>
        public AbstractEquipmentMetaData GetEquipmentMetaDataByCode(string equipCode)
        {
            // Falls back to the component with the same code and returns the equipment metadata
            // extension carried on its metadata, so a component can stand in as equipment; null
            // when neither lookup yields metadata.
            var equip = GetEquipmentByCode(equipCode);

            var metaData = equip?.MetaData;

            // 没有找到，转去零件集合中查找
            if (metaData == null)
            {
                var comp = GetComponentByCode(equipCode);

                metaData = comp?.MetaData?.ExtendMetaData;
            }

            return metaData;
        }

        #endregion

        #endregion

        internal OfflineDataMgr(IVLabPlatContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Points the six caches at {ResourcePath}NewModule/, reads what they hold there and hands
        /// the context to the items read.
        /// </summary>
        internal static void SetCacheDir(IVLabPlatContext context)
        {
            // NewModuleCacheDir is appended by plain concatenation, so ResourcePath must already
            // end with a path separator.
            string dir = context.Config.ResourcePath + ModuleConstants.NewModuleCacheDir;
            OfflineEquipmentCache.Instance.SetCacheDir(dir);
            OfflineComponentCache.Instance.SetCacheDir(dir);
            OfflineDrugCache.Instance.SetCacheDir(dir);
            OfflineInstallCache.Instance.SetCacheDir(dir);
            OfflineConfigCache.Instance.SetCacheDir(dir);
            OfflineResCache.Instance.SetCacheDir(dir);
            // These loops run after every cache has its directory, so they reach the items just
            // read; each item's ModuleData is dereferenced without a check, so every cached item
            // is expected to carry one.
            foreach (var data in OfflineEquipmentCache.Instance.Datas)
                data.ModuleData.context = context;
            foreach (var data in OfflineComponentCache.Instance.Datas)
                data.ModuleData.context = context;
            foreach (var data in OfflineDrugCache.Instance.Datas)
                data.ModuleData.context = context;
            foreach (var data in OfflineInstallCache.Instance.Datas)
                data.ModuleData.context = context;
            foreach (var data in OfflineConfigCache.Instance.Datas)
                data.ModuleData.context = context;
            foreach (var data in OfflineResCache.Instance.Datas)
                data.ModuleData.context = context;
        }
    }
}
