/*
 * Presents a parsed old .ndlab meta as platform equipment meta data. The constructor converts
 * CombinationList into SubEquipData entries at once, while Dependencies and DependentResource are
 * built on first read and then reused by the instance. Dependencies come from the comma-separated
 * Slaves text, and each id is mapped to a code through the shared id table. That table must be
 * initialized first for those codes to be filled. File paths are formed from the unpack path and
 * the code, with the bundle name lower-cased.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    internal class OldModuleEquipmentMetaData : AbstractEquipmentMetaData
    {
        private readonly OldModuleEquipmentMeta meta;
        private List<AbstractDependency> dependencies;
        /// <summary>
        /// Null when the meta has no combination list, so CombineEquips can return null instead of
        /// an empty collection.
        /// </summary>
        protected List<SubEquipData> combineEquips;
        private AbstractDependency depResource;

        public OldModuleEquipmentMetaData(IVLabPlatContext context, OldModuleEquipmentMeta meta)
            : base (context)
        {
            this.meta = meta;
            InitCombineEquips(); //初始化组合器材数据
        }

        public override string Id
        {
            get { return meta.ID.ToString(); }
        }

        public override string Name
        {
            get { return meta.LabObjName; }
        }

        public override string Code
        {
            get { return meta.Name; }
        }

        public override string Version
        {
            get { return meta.LabObjVersion; }
        }

        public override string ModelVersion
        {
            // A fixed value; nothing in the meta feeds it.
            get { return "1.0.0.0"; }
        }

        public override string ReleaseNum
        {
            get { return string.Empty; }
        }

        public override int TypeID
        {
            get { return meta.ID; }
        }

        public override string PreviewIcon
        {
            get { return string.Format("{0}/resource/{1}.png", UnpackPath, Code); }
        }

        public override string LuaAgent
        {
            get { return meta.LuaAgent; }
        }

        public override string ResourceType
        {
            get { return "EQUIPMENT"; }
        }

        public override string NumberName
        {
            get { return meta.NumberName; }
        }

        public override bool IsSlave
        {
            get { return meta.IsSlave; }
        }

        public override bool IsHidden
        {
            get { return meta.IsHidden; }
        }

        public override List<string> Tags
        {
            get { return null; }
        }

        public override ICollection<SubEquipData> CombineEquips
        {
            get { return this.combineEquips; }
        }

        public override List<AbstractDependency> Dependencies
        {
            get
            {
                // When Slaves is null, empty or only commas, parsing gives null and the field
                // stays null, so the parse is retried on every read.
                if (dependencies == null)
                {
                    IEnumerable<OldSubEquipData> slaves = ParseToSlaves(meta.Slaves);
                    if (slaves != null)
                    {
                        dependencies = new List<AbstractDependency>();
                        foreach (OldSubEquipData item in slaves)
                        {
                            dependencies.Add(new OldModuleDependency(item));
                        }
                    }
                }
                return dependencies;
            }
        }

        public override AbstractDependency DependentResource
        {
            get
            {
                if (depResource == null)
                {
                    // Describes the equipment itself as a RESOURCE dependency, using its own id,
                    // code and display name.
                    OldMetaDependencyItem oItem = new OldMetaDependencyItem()
                    {
                        LabObjType = this.Id,
                        ClassAndABName = this.Code,
                        ObjName = this.Name,
                    };
                    depResource = new OldModuleDependency(oItem, "RESOURCE");
                }
                return depResource;
            }
        }

        public override string MenuJsonPath
        {
            get { return string.Format("{0}/resource/{1}.json", this.UnpackPath, this.Code); }
        }

        public override string BundlePath
        {
            // For code ABC this is unpack/resource/AssetBundle/abc.assetbundle; only the file name
            // is lower-cased.
            get { return string.Format("{0}/resource/AssetBundle/{1}.assetbundle", UnpackPath, Code.ToLower()); }
        }

        public override string PrefabPath
        {
            get
            {
                // The code is joined with PlatformHelper.PublishStandalone to choose a folder. For
                // example, code ABC with suffix S gives
                // ElementResource/LabElementPrefabs/ABCS/resource/abc.
                string publish = string.Format("{0}{1}", this.Code, VLabPlatform.PlatformHelper.PublishStandalone);
                return string.Format("{0}{1}/resource/{2}", "ElementResource/LabElementPrefabs/", publish, this.Code.ToLower());
            }
        }

        protected void InitCombineEquips()
        {
            if (meta == null ||  meta.CombinationList == null)
            {
                return;
            }

            this.combineEquips = new List<SubEquipData>();
            foreach (OldSubEquipData item in meta.CombinationList)
            {
                // uint.Parse throws on a non-numeric or negative labObjType, and that exception
                // makes the constructor fail.
                this.combineEquips.Add(new SubEquipData() {
                    TypeID = uint.Parse(item.labObjType),
                    ResName = item.classAndABName,
                });
            }
        }

        protected IEnumerable<OldSubEquipData> ParseToSlaves(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return null;
            }
            // Empty items are removed, so "3,,5," yields two slaves, 3 and 5. Spaces are not
            // trimmed, so " 5" is kept as it is and maps to an empty code.
            string[] ids = content.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (ids == null || ids.Length == 0)
            {
                return null;
            }

            List<OldSubEquipData> slaves = new List<OldSubEquipData>();
            foreach (var item in ids)
            {
                // An id missing from the shared table gets an empty classAndABName, not null.
                OldSubEquipData slave = new OldSubEquipData() { labObjType=item, classAndABName=MappingToCode(item)};
                slaves.Add(slave);
            }
            return slaves;
        }

        protected string MappingToCode(string id)
        {
            return OldEquipInfoHelper.Instance.GetEquipCode(id);
        }

        public override bool IsIntact
        {
            get
            {
                // Reads and writes go straight to the meta object, so every wrapper over the same
                // meta sees the same flag.
                return this.meta.IsIntact;
            }
            internal set
            {
                this.meta.IsIntact = value;
            }
        }

        protected override object MetaObject
        {
            get { return meta; }
        }

        protected override string MetaFilePath
        {
            // For code ABC this is unpack/ABC.ndlab.
            get { return string.Format("{0}/{1}.ndlab", UnpackPath, Code); }
        }
    }
}
