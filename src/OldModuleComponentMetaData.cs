/*
 * Presents an OldModuleEquipmentMeta record as component metadata. Most properties forward to the
 * record, several are fixed values, and ExtendMetaData returns an OldModuleEquipmentMetaData built
 * from the same record at construction. Dependencies are derived from the record's comma-separated
 * Slaves text, each entry becoming an EQUIPMENT dependency whose code is looked up through
 * OldEquipInfoHelper. IsIntact reads and writes straight through to the record.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class OldModuleComponentMetaData : AbstractComponentMetaData
    {
        private readonly OldModuleEquipmentMeta meta;
        private readonly OldModuleEquipmentMetaData metaData;
        private List<AbstractDependency> dependencies;

        public OldModuleComponentMetaData(IVLabPlatContext context, OldModuleEquipmentMeta meta)
            : base(context)
        {
            this.meta = meta;
            this.metaData = new OldModuleEquipmentMetaData(context, meta);
        }

        /// <summary>
        /// Id is the numeric meta ID as text, and TypeID returns the same number.
        /// </summary>
        public override string Id
        {
            get
            {
                return meta.ID.ToString();
            }
        }

        public override string Code
        {
            get
            {
                return meta.Name;
            }
        }

        public override string Name
        {
            get
            {
                return meta.LabObjName;
            }
        }

        public override string Version
        {
            get { return meta.LabObjVersion; }
        }

        public override string ModelVersion
        {
            get { return "1.0.0.0"; }
        }

        public override string ReleaseNum
        {
            get { return string.Empty; }
        }

        public override int TypeID
        {
            get { return this.meta.ID; }
        }

        public override string ResourceType
        {
            get { return "COMPONENT"; }
        }

        public override string MinEngineVersion
        {
            get { return string.Empty; }
        }

        public override string MinPlayerVersion
        {
            get { return meta.MiniLabPlayerVersion; }
        }

        /// <summary>
        /// Built on first read and cached. When Slaves is null, empty or only commas, the list
        /// stays null, so it is parsed again on every read and callers receive null.
        /// </summary>
        public override List<AbstractDependency> Dependencies
        {
            get
            {
                if(dependencies == null)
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

        public override AbstractEquipmentMetaData ExtendMetaData
        {
            get { return metaData; }
        }

        /// <summary>
        /// Empty segments are dropped but entries are not trimmed: "12,,15" gives "12" and "15",
        /// while "12, 15" gives "12" and " 15".
        /// </summary>
        protected IEnumerable<OldSubEquipData> ParseToSlaves(string content)
        {
            if (string.IsNullOrEmpty(content))
                return null;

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

        /// <summary>
        /// Resolves a slave type id to its code through the shared OldEquipInfoHelper instance.
        /// </summary>
        protected string MappingToCode(string id)
        {
            return OldEquipInfoHelper.Instance.GetEquipCode(id);
        }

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
