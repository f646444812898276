/*
 * Presents an OldModuleEquipmentMeta record as drug metadata. Identity and version properties
 * forward to the record, and most other members return fixed values: empty strings, "DRUG" as the
 * resource type, or null for DrugIngredient, DrugCfg and Tags. Dependencies are parsed lazily from
 * the comma-separated Slaves text into EQUIPMENT dependencies, and DependentEquipment picks from
 * that list. IsIntact reads and writes through to the record.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    internal class OldModuleDrugMetaData : AbstractDrugMetaData
    {
        private readonly OldModuleEquipmentMeta meta;
        private List<AbstractDependency> dependencies;

        public OldModuleDrugMetaData(IVLabPlatContext context, OldModuleEquipmentMeta meta) 
            : base(context)
        {
            this.meta = meta;
        }

        public override string Code
        {
            get { return meta.Name; }
        }

        public override string Id
        {
            get { return meta.ID.ToString(); }
        }

        public override string Name
        {
            get { return meta.LabObjName; }
        }

        public override string Version
        {
            get { return meta.LabObjVersion; }
        }

        /// <summary>
        /// E.g. UnpackPath "/x" and Code "naoh" give "/x/resource/naoh.png".
        /// </summary>
        public override string PreviewIcon
        {
            get { return string.Format("{0}/resource/{1}.png", this.UnpackPath, Code); }
        }

        public override string Format
        {
            get { return string.Empty; }
        }

        public override string ModelVersion
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ReleaseNum
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ResourceType
        {
            get
            {
                return "DRUG";
            }
        }

        public override string MinEngineVersion
        {
            get
            {
                return string.Empty;
            }
        }

        public override string MinPlayerVersion
        {
            get
            {
                return meta.MiniLabPlayerVersion;
            }
        }

        public override string DrugInfo
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Cached after the first parse that yields entries; with no slave entries it stays null
        /// and is parsed again on each read. Each entry keeps its type id text and the code that
        /// OldEquipInfoHelper maps it to.
        /// </summary>
        public override List<AbstractDependency> Dependencies
        {
            get
            {
                if (dependencies == null)
                {
                    var slaves = this.ParseToSlaves(meta.Slaves);
                    if (slaves != null)
                    {
                        dependencies = new List<AbstractDependency>();
                        foreach (var slave in slaves)
                        {
                            dependencies.Add(new OldModuleDependency(slave));
                        }
                    }
                }

                return dependencies;
            }
        }

        /// <summary>
        /// Returns the first dependency whose type is EQUIPMENT, or null. Dependencies built here
        /// always have that type, so this is the first slave listed; e.g. Slaves "12,15" yields the
        /// dependency for "12".
        /// </summary>
        public override AbstractDependency DependentEquipment
        {
            get 
            {
                if (Dependencies == null)
                    return null;

                foreach (var dep in Dependencies)
                {
                    if (dep.ResourceType == "EQUIPMENT")
                        return dep;
                }

                return null;
            }
        }

        [Obsolete]
        public override DrugData DrugIngredient
        {
            get { return null; }
        }

        public override AbstractDrugCfg DrugCfg
        {
            get { return null; }
        }

        public override List<string> Tags
        {
            get
            {
                return null;
            }
        }

        protected IEnumerable<OldSubEquipData> ParseToSlaves(string content)
        {
            if (string.IsNullOrEmpty(content))
                return null;

            // Empty segments are dropped but entries are not trimmed, so " 15" is passed to
            // MappingToCode with its leading space.
            var slaveTypeIds = content.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (slaveTypeIds == null || slaveTypeIds.Length == 0)
                return null;

            var slaves = new List<OldSubEquipData>();
            foreach (var idStr in slaveTypeIds)
            {
                var slave = new OldSubEquipData()
                {
                    labObjType = idStr,
                    classAndABName = this.MappingToCode(idStr)
                };

                slaves.Add(slave);
            }
            return slaves;
        }

        protected string MappingToCode(string id)
        {
            return OldEquipInfoHelper.Instance.GetEquipCode(id);
        }

        /// <summary>
        /// The setter writes into the record, which MetaObject also returns, so the change is
        /// visible through both.
        /// </summary>
        public override bool IsIntact
        {
            get { return meta.IsIntact; }
            internal set { meta.IsIntact = value; }
        }

        protected override object MetaObject
        {
            get { return meta; }
        }

        protected override string MetaFilePath
        {
            get { return string.Format("{0}/{1}.ndlab", this.UnpackPath, Code); }
        }

    }
}
