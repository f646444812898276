/*
 * Fills the data manager's module tables in Local mode from Meta.json files found on disk. The
 * constructor searches each given root recursively and parses every Meta.json into a generic meta.
 * Only after all roots are read does it register each meta, by its ResourceType, into the matching
 * dictionary inherited from NewLabDataManager. Each registration copies the meta's fields into a
 * New* module model with PackageUrl "Local" and wraps it in the platform data types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class LocalLabDataManager : NewLabDataManager
    {
        /// <summary>
        /// Used as the search pattern, so only files with exactly this name are collected, from any
        /// subfolder depth.
        /// </summary>
        public const string META_FILE_NAME = "Meta.json";
        /// <summary>
        /// Components whose Code is in this list get Type "CORE" instead of their ResourceType; the
        /// match is exact and case-sensitive.
        /// </summary>
        public readonly List<string> CORE_COMP_CODES = new List<string>() { "GenernalResource", "ElementChemicalPhenomenon", "VLabElementBase", "HuaXueYaoPin", "VLabCommonLua" };

        /// <summary>
        /// Scanning runs inside the constructor, so the tables are filled once the object exists; a
        /// null dirs leaves them as the base constructor left them.
        /// </summary>
        public LocalLabDataManager(IVLabPlatContext context, IEnumerable<string> dirs) : base(context)
        {
            InitializeLocalResDatas(dirs);
        }

        private void InitializeLocalResDatas(IEnumerable<string> dirs)
        {
            if (dirs == null) { return; }

            List<LocalModuleGenericMeta> theMetas = new List<LocalModuleGenericMeta>();
            foreach (string rootDir in dirs)
            {
                ICollection<LocalModuleGenericMeta> metas = SearchLocalMetas(rootDir);
                // Roots that do not exist or hold no Meta.json yield null and add nothing.
                if (metas != null && metas.Count > 0)
                {
                    theMetas.AddRange(metas);
                }
            }

            // A code found in two Meta.json files, in one root or across roots, keeps the one
            // registered last.
            foreach (LocalModuleGenericMeta meta in theMetas)
            {
                RegisterLocalMetaData(meta);
            }
        }

        private void RegisterLocalMetaData(LocalModuleGenericMeta meta)
        {
            // Any other ResourceType, including null, is dropped without a log.
            switch (meta.ResourceType)
            {
                case "COMPONENT":
                    RegisterAsComponentMeta(meta);
                    break;
                case "EQUIPMENT":
                    RegisterAsEquipmentMeta(meta);
                    break;
                case "DRUG":
                    RegisterAsDrugMeta(meta);
                    break;
                case "EXP_INSTALLATION":
                    RegisterAsInstallationMeta(meta);
                    break;
                case "CHEMICAL_CONFIG":
                    RegisterAsConfigMeta(meta);
                    break;
                case "RESOURCE":
                    RegisterAsResourceMeta(meta);
                    break;
                default:
                    break;
            }
        }

        private void RegisterAsComponentMeta(LocalModuleGenericMeta meta)
        {
            NewModuleComponent newComp = new NewModuleComponent();
            newComp.Code = meta.Code;
            newComp.Name = meta.Name;
            newComp.Version = meta.Version;
            newComp.ReleaseNum = meta.ReleaseNum;
            // For example, code "VLabCommonLua" gets "CORE", while any other component keeps
            // "COMPONENT".
            newComp.Type = ConvertToModuleCompType(meta.Code, meta.ResourceType);
            newComp.Dependencies = ConvertToModuleDeps(meta.Dependencies);
            newComp.PackageUrl = "Local";

            ModuleComponentData newCompData = new ModuleComponentData(new NewModuleComponentData(context, newComp));
            // Keyed by meta.Code directly, while the other registrations key by the wrapper's Code
            // property.
            componentDict[meta.Code] = newCompData;
        }

        private void RegisterAsEquipmentMeta(LocalModuleGenericMeta meta)
        {
            NewModuleEquipment newEquip = new NewModuleEquipment();
            newEquip.Code = meta.Code;
            newEquip.Name = meta.Name;
            newEquip.Version = meta.Version;
            newEquip.ReleaseNum = meta.ReleaseNum;
            newEquip.Dependencies = ConvertToModuleDeps(meta.Dependencies);
            newEquip.PackageUrl = "Local";
            newEquip.Tags = meta.Tags;

            ModuleEquipmentData newEquipData = new ModuleEquipmentData(new NewModuleEquipmentData(context, newEquip));
            equipCodeDict[newEquipData.Code] = newEquipData;
        }

        private void RegisterAsDrugMeta(LocalModuleGenericMeta meta)
        {
            NewModuleDrug newDrug = new NewModuleDrug();
            newDrug.Code = meta.Code;
            newDrug.Name = meta.Name;
            newDrug.Version = meta.Version;
            newDrug.ReleaseNum = meta.ReleaseNum;
            // Always "DRUG", since only metas of that ResourceType reach this method.
            newDrug.Classificate = meta.ResourceType;
            newDrug.Dependencies = ConvertToModuleDeps(meta.Dependencies);
            newDrug.PackageUrl = "Local";
            newDrug.Tags = meta.Tags;

            ModuleDrugData newDrugData = new ModuleDrugData(new NewModuleDrugData(context, newDrug));
            drugDict[newDrugData.Code] = newDrugData;
        }

        private void RegisterAsInstallationMeta(LocalModuleGenericMeta meta)
        {
            NewModuleInstallation newInstall = new NewModuleInstallation();
            newInstall.Code = meta.Code;
            newInstall.Name = meta.Name;
            newInstall.Version = meta.Version;
            newInstall.ReleaseNum = meta.ReleaseNum;
            newInstall.Dependencies = ConvertToModuleDeps(meta.Dependencies);
            newInstall.PackageUrl = "Local";
            newInstall.Tags = meta.Tags;

            ModuleInstallationData newInstallData = new ModuleInstallationData(new NewModuleInstallationData(context, newInstall));
            installCodeDict[newInstallData.Code] = newInstallData;
        }

        private void RegisterAsConfigMeta(LocalModuleGenericMeta meta)
        {
            // Config models take no dependencies or tags from the meta.
            NewModuleConfig newCfg = new NewModuleConfig();
            newCfg.Code = meta.Code;
            newCfg.Name = meta.Name;
            newCfg.Version = meta.Version;
            newCfg.ReleaseNum = meta.ReleaseNum;
            newCfg.PackageUrl = "Local";

            ModuleConfigData newCfgData = new ModuleConfigData(new NewModuleConfigData(context, newCfg));
            configDict[newCfgData.Code] = newCfgData;
        }

        private void RegisterAsResourceMeta(LocalModuleGenericMeta meta)
        {
            NewModuleResource newRes = new NewModuleResource();
            newRes.Code = meta.Code;
            newRes.Name = meta.Name;
            newRes.Version = meta.Version;
            newRes.ReleaseNum = meta.ReleaseNum;
            // The resource's own type (MODEL, SPECIAL_EFFECTS, OTHER) stands under "Type"; its
            // ResourceType is always "RESOURCE" here.
            newRes.ConcreteType = meta.Type;
            newRes.PackageUrl = "Local";

            ModuleResourceData newResData = new ModuleResourceData(new NewModuleResourceData(context, newRes));
            resourceDict[newResData.Code] = newResData;
        }

        /// <summary>
        /// The type argument is returned unchanged unless the code is a core code.
        /// </summary>
        private string ConvertToModuleCompType(string code, string type)
        {
            if (CORE_COMP_CODES.Contains(code)) { type = "CORE"; }
            return type;
        }

        private List<NewModuleDependencyItem> ConvertToModuleDeps(ICollection<NewMetaDependencyItem> metaDeps)
        {
            // A missing or empty dependency list becomes null, not an empty list, on the model.
            if (metaDeps == null || metaDeps.Count <= 0) { return null; }
            List<NewModuleDependencyItem> deps = new List<NewModuleDependencyItem>();
            foreach (NewMetaDependencyItem dep in metaDeps)
            {
                NewModuleDependencyItem newDep = new NewModuleDependencyItem();
                newDep.Code = dep.Code;
                newDep.Name = dep.Name;
                newDep.Type = dep.Type;
                newDep.Version = dep.Version;
                deps.Add(newDep);
            }
            return deps;
        }

        private ICollection<LocalModuleGenericMeta> SearchLocalMetas(string rootDir)
        {
            if (!Directory.Exists(rootDir)) { return null; }

            // The search is recursive, so a Meta.json in a folder nested inside another module's
            // folder is collected as well.
            string[] filePaths = Directory.GetFiles(rootDir, META_FILE_NAME, SearchOption.AllDirectories);
            if (filePaths == null || filePaths.Length == 0) { return null; }

            List<LocalModuleGenericMeta> metaPool = new List<LocalModuleGenericMeta>();
            foreach (string filePath in filePaths)
            {
                string content = FileReader.ReadStringFromFile(filePath);
                // Empty files and JSON that parses to null are skipped. Malformed JSON is not
                // caught here, so its exception propagates out of the constructor.
                if (!string.IsNullOrEmpty(content))
                {
                    LocalModuleGenericMeta meta = JsonConvert.DeserializeObject<LocalModuleGenericMeta>(content);
                    if (meta != null) { metaPool.Add(meta); }
                }
            }

            return metaPool;
        }

    }
}
