/*
 * Adapts an old equipment record to the platform's equipment module type. An instance is built
 * either from a list record or from a parsed .ndlab meta, which ParseToModuleData converts into a
 * record. Simple properties read the record on each access. Dependencies, DependentResource and
 * introductions need the meta and are null for instances built from a list record. Meta and menu
 * files are found under the unpack path by code and read as JSON on demand, and read or parse
 * errors are logged and turned into null.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    internal class OldModuleEquipmentData : AbstractEquipmentModuleData
    {
        /// <summary>
        /// Held by reference, so changes made to the record after construction show up in these
        /// properties.
        /// </summary>
        private readonly OldModuleEquipment equipment;
        /// <summary>
        /// Null when the instance is built from a list record; it is the source for Dependencies,
        /// DependentResource and introductions.
        /// </summary>
        private readonly OldModuleEquipmentMeta equipMeta;

        public OldModuleEquipmentData(IVLabPlatContext context, OldModuleEquipment equipment)
            : base(context)
        {
            this.equipment = equipment;
        }

        public OldModuleEquipmentData(IVLabPlatContext context, OldModuleEquipmentMeta equipMeta)
            : base(context)
        {
            this.equipMeta = equipMeta;
            this.equipment = equipMeta.ParseToModuleData();
        }

        public override string Code
        {
            get { return equipment.name; }
        }

        public override string Name
        {
            get { return equipment.cname; }
        }

        public override string Id
        {
            get { return equipment.id.ToString(); }
        }

        public override string PackageUrl
        {
            get { return equipment.url; }
        }

        public override string Version
        {
            get { return equipment.version; }
        }

        public override string Status
        {
            get { return equipment.status; }
        }

        public override string ReleaseNum
        {
            get { return string.Empty; }
        }

        public override string IconUrl
        {
            get { return equipment.icon; }
        }

        public override List<AbstractDependency> Dependencies
        {
            get 
            {
                // Each read builds a fresh OldModuleEquipmentMetaData, so the dependency list is
                // rebuilt on every access rather than cached here.
                if (equipMeta == null) return null;

                return new OldModuleEquipmentMetaData(context, equipMeta).Dependencies;
            }
        }

        public override List<string> Platforms
        {
            get { return null; }
        }

        public override List<string> CustomTags
        {
            get { return null; }
        }

        public override AbstractDependency DependentResource
        {
            get 
            {
                if (equipMeta == null) return null;

                return new OldModuleEquipmentMetaData(context, equipMeta).DependentResource;
            }
        }

        public override bool IsClassificate(string classificate)
        {
            // Exact string match on type. For instances built from a meta the type is empty, so
            // only an empty category could match them.
            return equipment.type == classificate;
        }

        public override List<string> Tags
        {
            get { return null; }
        }

        public override string MetaFilePath
        {
            // For code ABC this is unpack/ABC.ndlab.
            get { return string.Format("{0}/{1}.ndlab", UnpackPath, Code); }
        }

        public override string MenuFilePath
        {
            // For code ABC this is unpack/resource/ABC.json.
            get { return string.Format("{0}/resource/{1}.json", UnpackPath, Code); }
        }

        internal override AbstractEquipmentMetaData ReadMetaData()
        {
            if (!System.IO.File.Exists(MetaFilePath))
            {
                return null;
            }
            // A missing file returns null without logging; only read or parse failures are logged.
            try
            {
                OldModuleEquipmentMeta oMeta = Newtonsoft.Json.JsonConvert.DeserializeObject<OldModuleEquipmentMeta>(FileReader.ReadStringFromFile(this.MetaFilePath));
                return new OldModuleEquipmentMetaData(this.context, oMeta);
            }
            catch (Exception e)
            {
                LogUtility.LogError("[OldModuleEquipmentData] ReadMetaData exception: {0}\r\n{1}",e.Message, e.StackTrace);
                return null;
            }
        }

        internal override AbstractEquipmentMenuData ReadMenuData()
        {
            if (!System.IO.File.Exists(MenuFilePath))
            {
                return null;
            }
            try
            {
                OldModuleEquipmentMenu menu = Newtonsoft.Json.JsonConvert.DeserializeObject<OldModuleEquipmentMenu>(FileReader.ReadStringFromFile(this.MenuFilePath));
                if (menu != null)
                {
                    // Deserializing the literal null gives no menu, and the method falls through
                    // to the final null.
                    return new OldModuleEquipmentMenuData(this.Code, menu);
                }
            }
            catch (Exception e)
            {
                LogUtility.LogError("[OldModuleEquipmentData] ReadMenuData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }
            return null;
        }

        internal override List<IntroduceMetaData> ReadIntroduceMetaData()
        {
            if (equipMeta == null) return null;

            // The Introduct field holds the XML text that OldIntroduceHelper parses; null or empty
            // text gives null.
            return OldIntroduceHelper.ParseToIntroduct(equipMeta.Introduct);
        }

        internal override List<IllustrationMetaData> ReadIllustrationMetaData()
        {
            return null;
        }
    }
}
