/*
 * Represents one drug module from the platform listing and loads its unpacked data from disk.
 * Listing fields are forwarded from a NewModuleDrug, package and icon addresses become CDN
 * addresses through context.Service, and dependencies are wrapped on first request.
 * ReadModuleMetaData reads the module meta file, picks the drug data file for the configured
 * language, may substitute a translated name, and passes the text with its model version to
 * NewModuleDrugCfg.Deserialize. The result is a NewModuleDrugMetaData pairing the meta record with
 * that config. ReadLocalMetaData and its two helpers build the same kind of result from a locally
 * held config without reading files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleDrugData : AbstractDrugModuleData
    {
        /// <summary>
        /// The listing record that every property reads from; it is set only in the constructor.
        /// </summary>
        NewModuleDrug drug;

        List<AbstractDependency> dependencies;

        public NewModuleDrugData(IVLabPlatContext context, NewModuleDrug drug) :base(context)
        {
            this.drug = drug;
        }

        public override string Code
        {
            get
            {
                return drug.Code;
            }
        }

        public override string Name
        {
            get
            {
                if (string.IsNullOrEmpty(drug.Name))
                {
                    return drug.Code;
                }
                return drug.Name;
            }
        }

        public override string Id
        {
            get {
                return this.drug.Id;
            }
        }

        public override string Version
        {
            get {
                return drug.Version;
            }
        }

        public override string PackageUrl
        {
            get
            {
                // Empty addresses stay empty instead of going through CDN translation.
                if (string.IsNullOrEmpty(drug.PackageUrl))
                {
                    return string.Empty;
                }
                return context.Service.TransCdnAddress(drug.PackageUrl);
            }
        }

        public override string Status
        {
            get {
                return this.drug.Status;
            }
        }

        public override string ReleaseNum
        {
            get {
                return this.drug.ReleaseNum;
            }
        }

        public override string IconUrl
        {
            get
            {
                if (string.IsNullOrEmpty(drug.IconUrl))
                {
                    return string.Empty;
                }
                return context.Service.TransCdnAddress(drug.IconUrl);
            }
        }

        public override string DrugType
        {
            get
            {
                return drug.Classificate;
            }
        }

        public override List<string> Tags
        {
            get
            {
                return this.drug.Tags;
            }
        }

        public override List<string> Keywords
        {
            get
            {
                return this.drug.Keywords;
            }
        }

        public override List<AbstractDependency> Dependencies
        {
            get {
                // Builds the list once and then reuses it. When the listing has no dependencies
                // the field stays null, so the property returns null and checks again on the next
                // call.
                if (this.dependencies == null && drug.Dependencies != null)
                {
                    this.dependencies = new List<AbstractDependency>();
                    foreach (var item in drug.Dependencies)
                    {
                        this.dependencies.Add(new NewModuleDependency(item));
                    }
                }
                return this.dependencies;
            }
        }

        public override string UnpackPath {
            get {
                // NewModuleDrugMetaData.UnpackPath derives the same path for the same code, so
                // data read here and paths resolved there point into one folder.
                return AbstractModuleMetaData.GetUnpackPath(context, this.Code, "DRUG");
            }
        }

        internal override AbstractDrugMetaData ReadMetaData()
        {
            return ReadModuleMetaData();
        }

        internal override List<IntroduceMetaData> ReadIntroduceMetaData()
        {
            return ReadIntroduces();
        }

        internal override List<IllustrationMetaData> ReadIllustrationMetaData()
        {
            return ReadIllustrations();
        }

        [Obsolete("老旧版本的本地模式已经废弃")]
        internal AbstractDrugMetaData ReadLocalMetaData()
        {
            if (LocalDrugCfg == null)
            {
                LogUtility.LogError("[NewModuleDrugData] local drug data is null of {0}", Code);
                return null;
            }
            // Dispatches on the config's runtime type. V10 is first converted into V20 form, V21
            // is used as it stands, and any other type is logged and yields null.
            if (LocalDrugCfg is NewModuleDrugCfgV10)
            {
                return ReadLocalMetaDataV10(LocalDrugCfg as NewModuleDrugCfgV10, LocalDrugCfg.DrugCfgStr);
            }
            else if (LocalDrugCfg is NewModuleDrugCfgV21)
            {
                return ReadLocalMetaDataV21(LocalDrugCfg as NewModuleDrugCfgV21, LocalDrugCfg.DrugCfgStr);
            }
            LogUtility.LogError("[NewModuleDrugData] unspportted local drug config of {0}.", LocalDrugCfg.GetType().FullName);
            return null;
        }

        internal AbstractDrugMetaData ReadLocalMetaDataV10(NewModuleDrugCfgV10 v10Cfg, string drugCfgStr)
        {
            NewDrugCfgV10Src srcCfg = v10Cfg.SrcCfg;
            NewModuleDrugMeta meta = new NewModuleDrugMeta()
            {
                Code = srcCfg.Code,
                Name = srcCfg.Name,
                Version = "0.0.0.0",
                ResourceType = "DRUG",
                Tags = new List<string>() { "化学", srcCfg.Classificate },
                Dependencies = new List<NewModuleDependencyItem>()
            };
            meta.Dependencies.Add(new NewModuleDependencyItem()
            {
                Code = srcCfg.ContainerCode,
                Name = srcCfg.ContainerCode,
                Type = "EQUIPMENT",
                Version = "0.0.0.0"
            });

            // Rebuilds the V10 fields as a V20 source with a single ingredient, so
            // NewModuleDrugCfgV20 reads formula, amount and unit from that first ingredient.
            NewDrugCfgV20Src v20Cfg = new NewDrugCfgV20Src()
            {
                Code = srcCfg.Code,
                Name =srcCfg.Name,
                ContainerCode = srcCfg.ContainerCode,
                Ingredientes = new List<DrugIngredientV20>()
            };
            // Amount and UnitType become text here and are parsed back by the V20 wrapper, which
            // also splits the dependency code on "|".
            v20Cfg.Ingredientes.Add(new DrugIngredientV20()
            {
                Formula = srcCfg.Formula,
                DependencyCode = srcCfg.DependenceCode,
                Amount = srcCfg.Amount.ToString(),
                UnitType=srcCfg.UnitType.ToString()
            });

            // drugCfgStr becomes the V20 config's raw text, so its ToJson passes the original V10
            // text to its helper.
            NewModuleDrugCfgV20 newDrugCfgV20 = new NewModuleDrugCfgV20(context, v20Cfg, drugCfgStr);
            return new NewModuleDrugMetaData(context, meta, newDrugCfgV20);
        }

        internal AbstractDrugMetaData ReadLocalMetaDataV21(NewModuleDrugCfgV21 v21Cfg, string drugCfgStr)
        {
            NewDrugCfgV21Src srcCfg = v21Cfg.SrcCfg;
            // Unlike the V10 path, tags come from the listing record and the V21 config is passed
            // through unchanged. The container again becomes the single EQUIPMENT dependency.
            NewModuleDrugMeta meta = new NewModuleDrugMeta()
            {
                Code = srcCfg.Code,
                Name = srcCfg.Name,
                Version = "0.0.0.0",
                ResourceType = "DRUG",
                Tags = this.drug.Tags,
                Dependencies = new List<NewModuleDependencyItem>()
            };
            meta.Dependencies.Add(new NewModuleDependencyItem()
            {
                Code = srcCfg.ContainerCode,
                Name = srcCfg.ContainerCode,
                Type = "EQUIPMENT",
                Version = "0.0.0.0"
            });

            return new NewModuleDrugMetaData(context, meta, v21Cfg);
        }

        internal AbstractDrugMetaData ReadModuleMetaData()
        {
            bool useLanguagePkgName = false;
            // Without the module meta file nothing is read and null is returned.
            if (!File.Exists(MetaFilePath))
            {
                return null;
            }
            try
            {
                string meta = FileReader.ReadStringFromFile(MetaFilePath);
                NewModuleDrugMeta result = JsonConvert.DeserializeObject<NewModuleDrugMeta>(meta);
                NewModuleDrugCfg cfg = null;
                // A meta file holding JSON null skips this block, and the method returns null.
                if (result != null)
                {
                    string dataJsonFile = string.Empty;
                    // zh_CN uses Data.json directly. For en_US the code tries
                    // <unpack>/Language/Data_en_US.json; if that is missing, it falls back to
                    // Data.json and marks the name for translation from the language package.
                    if (this.context.Config.LanguageCode == "zh_CN")
                    {
                        dataJsonFile = string.Format("{0}/Data.json", this.UnpackPath);
                    }
                    else
                    {
                        dataJsonFile = string.Format("{0}/{1}/Data_{2}.json", this.UnpackPath, "Language", context.Config.LanguageCode);
                        if (!File.Exists(dataJsonFile))
                        {
                            dataJsonFile = string.Format("{0}/Data.json", UnpackPath);
                            useLanguagePkgName = true;
                        }

                    }
                    if (File.Exists(dataJsonFile))
                    {
                        meta = FileReader.ReadStringFromFile(dataJsonFile);

                        // Data files without ModelVersion are treated as "1.0.0". The explicit
                        // cast throws if the value is not a JSON string, and the catch below then
                        // returns null.
                        string version = "1.0.0";
                        JsonData drugData = JsonMapper.ToObject(meta);
                        if (drugData != null && drugData.ContainsKey("ModelVersion"))
                        {
                            version = (string)drugData["ModelVersion"];
                        }

                        // This applies only on the fallback path. A translation other than the key
                        // itself replaces "Name", and the JSON is re-serialized so the config sees
                        // the translated name.
                        if (useLanguagePkgName)
                        { 
                            string transObjName = Localization.TranslateForDrug(this.context, this.drug.Code, "ObjName");
                            if (!transObjName.Equals("ObjName"))//说明已经完成该名称的翻译,使用翻译结果
                            {
                                drugData["Name"] = transObjName;
                                meta = JsonMapper.ToJson(drugData);
                            }
                        }
                        // Deserialize receives the model version together with the possibly
                        // rewritten text.
                        cfg = NewModuleDrugCfg.Deserialize(context, version, meta);
                    }
                    else
                    {
                        LogUtility.LogWarning("[NewModuleDrugData] {0}'s drug data file does not exist.", Code);
                    }

                    // The result is still built when the data file is missing, with a null config;
                    // DrugInfo then gives an empty string and DrugIngredient gives null.
                    return new NewModuleDrugMetaData(this.context, result, cfg);
                }
            }
            catch (Exception e)
            {
                // Any read, parse or translation failure is logged with its stack trace, and the
                // method returns null.
                LogUtility.LogError("[NewModuleDrugData] ReadModuleMetaData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }
            return null;
        }
    }
}
