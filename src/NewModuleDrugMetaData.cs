/*
 * Exposes a drug module's meta record and its parsed drug config through AbstractDrugMetaData.
 * Most members forward to the NewModuleDrugMeta record. PreviewIcon, Dependencies,
 * DependentEquipment, DrugInfo and IsIntact add logic of their own. Paths resolve under the unpack
 * folder derived from Code and "DRUG", and language package checks look for a package file there.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleDrugMetaData : AbstractDrugMetaData
    {
        private readonly NewModuleDrugMeta meta;

        /// <summary>
        /// May be null when the drug data file was missing. DrugInfo, DrugIngredient and DrugCfg
        /// then give an empty string, null and null.
        /// </summary>
        private readonly AbstractDrugCfg drugCfg;

        List<AbstractDependency> dependencies;

        public NewModuleDrugMetaData(IVLabPlatContext context, NewModuleDrugMeta meta, NewModuleDrugCfg drugCfg) : base(context)
        {
            this.meta = meta;
            this.drugCfg = drugCfg;
        }

        public override string Code
        {
            get
            {
                return meta.Code;
            }
        }

        public override string Id
        {
            get
            {
                return meta.Id;
            }
        }

        public override string Name
        {
            get
            {
                return meta.Name;
            }
        }
        public override string Version
        {
            get
            {
                return meta.Version;
            }
        }

        public override string PreviewIcon
        {
            get
            {
                // This is the default relative path when the meta names no preview icon.
                string previewFileName = "Images/Icon.png";
                if (meta.Preview != null && !string.IsNullOrEmpty(meta.Preview.Icon))
                {
                    previewFileName = meta.Preview.Icon;
                }
                string path = string.Format("{0}/{1}", UnpackPath, previewFileName);
                // In Local run mode a missing icon is looked up under the module code instead;
                // e.g. "Images/Icon.png" for code "X1" becomes "<unpack>/Images/X1.png".
                if (context.Config.RunTimeMode == RunTimeMode.Local
                    && !File.Exists(path)
                    && !string.IsNullOrEmpty(previewFileName))
                {
                    string oldFileName = Path.GetFileNameWithoutExtension(previewFileName);
                    previewFileName = previewFileName.Replace(oldFileName, this.Code);
                    return string.Format("{0}/{1}", UnpackPath, previewFileName);
                }
                return path;
            }
        }

        public override string Format
        {
            get
            {
                return meta.Format;
            }
        }

        public override string ModelVersion
        {
            get
            {
                return meta.ModelVersion;
            }
        }

        public override string ReleaseNum
        {
            get
            {
                return meta.ReleaseNumber;
            }
        }

        public override string ResourceType
        {
            get
            {
                return meta.ResourceType;
            }
        }

        public override string MinEngineVersion
        {
            get
            {
                return meta.MinEngineVersion;
            }
        }

        public override string MinPlayerVersion
        {
            get
            {
                return meta.MinPlayerVersion;
            }
        }

        /// <summary>
        /// The config may return a string or a LitJSON object. Any other type, or no config, gives
        /// an empty string.
        /// </summary>
        public override string DrugInfo
        {
            get {
                object info = this.drugCfg?.ToJson();
                if(info is string)
                {
                    return info as string;
                }
                else if( info is JsonData)
                {
                    return (info as JsonData).ToJson();
                }
                return string.Empty;
            }
        }

        public override List<AbstractDependency> Dependencies
        {
            get
            {
                // Built once and cached. It is an empty list, not null, when the meta lists no
                // dependencies.
                if (dependencies == null)
                {
                    dependencies = new List<AbstractDependency>();
                    if (meta.Dependencies != null && meta.Dependencies.Count > 0)
                    {
                       foreach(var item in meta.Dependencies)
                        {
                            this.dependencies.Add(new NewModuleDependency(item));
                        }
                    }
                }
                return dependencies;
            }
        }

        public override AbstractDependency DependentEquipment
        {
            get
            {
                if (Dependencies == null)
                {
                    return null;
                }
                // Returns the first dependency whose ResourceType is "EQUIPMENT", or null when
                // none matches.
                foreach (var item in Dependencies)
                {
                    if (item.ResourceType == "EQUIPMENT")
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        [System.Obsolete]
        public override DrugData DrugIngredient
        {
            get
            {
                // Delegates to the config's ToDrugData; a null config gives null.
                return drugCfg?.ToDrugData();
            }
        }

        public override AbstractDrugCfg DrugCfg
        {
            get
            {
                return drugCfg;
            }
        }

        public override List<string> Tags
        {
            get
            {
                return meta.Tags;
            }
        }

      

        public override bool IsNeedDownLanguagePkg(string languageCode)
        {
            // No package is needed for a null or empty code, for zh_CN, or when the package file
            // already exists. For example, "en_US" with no package file under the unpack path
            // gives true.
            if (string.IsNullOrEmpty(languageCode))
            {
                return false;
            }
            if (languageCode == "zh_CN")
            {
                return false;
            }
            if (IsLanguagePkgExist(languageCode))
            {
                return false;
            }
            return true;
        }
        public override bool IsLanguagePkgExist(string languageCode)
        {
            return File.Exists(NMDrugLanguagePkgHelper.GetLanguagePkgFile(this.UnpackPath, languageCode));
        }

        public override bool IsIntact
        {
            get {
                // Local run mode always reports an intact module. Otherwise the meta's flag is
                // used, and the internal setter writes directly into that meta record.
                if (context.Config.RunTimeMode == RunTimeMode.Local)
                {
                    return true;
                }
                return meta.IsIntact;
            }
            internal set {
                meta.IsIntact = value;
            }
        }

        public override string UnpackPath
        {
            get {
                // NewModuleDrugData.UnpackPath uses the same folder for the same code.
                return AbstractModuleMetaData.GetUnpackPath(context, this.Code, "DRUG");
            }
        }

        protected override object MetaObject {
            get {
                // Hands the raw meta record to the base class, so changes made through the
                // IsIntact setter are visible there.
                return this.meta;
            }
        }
    }
}
