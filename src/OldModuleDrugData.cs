/*
 * Exposes an OldModuleEquipment record as drug module data. Unlike the component variant, it
 * resolves the package and icon URLs through context.Service.TransCdnAddress, uses the numeric id
 * as Id, and falls back to the code when no display name is set. When built from a meta object, it
 * also derives Dependencies from that meta; ReadMetaData loads the meta from the .ndlab file under
 * UnpackPath.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    internal class OldModuleDrugData : AbstractDrugModuleData
    {
        private readonly OldModuleEquipment drug;
        private readonly OldModuleEquipmentMeta drugMeta;

        public OldModuleDrugData(IVLabPlatContext context, OldModuleEquipment drug)
			:base(context)
		{
			this.drug = drug;
        }

        public OldModuleDrugData(IVLabPlatContext context, OldModuleEquipmentMeta drugMeta)
            : base(context)
        {
            this.drugMeta = drugMeta;
            this.drug = drugMeta.ParseToModuleData();
            
        }

        public override string Code
        {
            get { return drug.name; }
        }

        /// <summary>
        /// E.g. an empty cname with name "naoh" gives "naoh".
        /// </summary>
        public override string Name
        {
            get {
                if (string.IsNullOrEmpty(drug.cname))
                    return drug.name;
                else
                    return drug.cname;
            }
        }

        public override string Id
        {
            get { return drug.id.ToString(); }
        }

        public override string Version
        {
            get { return drug.version; }
        }

        /// <summary>
        /// A null or empty url returns an empty string without calling the service.
        /// </summary>
        public override string PackageUrl
        {
            get {
                if (string.IsNullOrEmpty(drug.url))
                    return string.Empty;
                else
                    return context.Service.TransCdnAddress(drug.url);
            }
        }

        public override string Status
        {
            get { return drug.status; }
        }

        public override string ReleaseNum
        {
            get { return string.Empty; }
        }

        public override string IconUrl
        {
            get {
                if (string.IsNullOrEmpty(drug.icon))
                    return string.Empty;
                
                return context.Service.TransCdnAddress(drug.icon);
            }
        }

        public override string DrugType
        {
            get { return drug.sub_class; }
        }

        /// <summary>
        /// Tags and Keywords return null rather than empty lists, so callers must handle null.
        /// </summary>
        public override List<string> Tags
        {
            get { return null; }
        }

        public override List<string> Keywords
        {
            get { return null; }
        }

        /// <summary>
        /// Null when built from the equipment record only. Otherwise each call makes a fresh
        /// OldModuleDrugMetaData, so the slave list is parsed again every time.
        /// </summary>
        public override List<AbstractDependency> Dependencies
        {
            get
            {
                if (drugMeta == null)
                    return null;

                OldModuleDrugMetaData metaData = new OldModuleDrugMetaData(this.context, drugMeta);
                return metaData.Dependencies;
            }
        }

        public override string MetaFilePath
        {
            get { return string.Format("{0}/{1}.ndlab", this.UnpackPath, Code); }
        }

        /// <summary>
        /// A missing file returns null without logging; mapping errors are logged with the stack
        /// trace and also return null.
        /// </summary>
        internal override AbstractDrugMetaData ReadMetaData()
        {
            if (!System.IO.File.Exists(MetaFilePath))
                return null;

            try
            {
                var meta = LitJson.JsonMapper.ToObject<OldModuleEquipmentMeta>(FileReader.ReadStringFromFile(MetaFilePath));
                return new OldModuleDrugMetaData(this.context, meta);
            }
            catch (System.Exception e)
            {
                LogUtility.LogError("[OldModuleDrugData] ReadMetaData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// ReadIntroduceMetaData and ReadIllustrationMetaData both return null.
        /// </summary>
        internal override List<IntroduceMetaData> ReadIntroduceMetaData()
        {
            return null;
        }

        internal override List<IllustrationMetaData> ReadIllustrationMetaData()
        {
            return null;
        }
    }
}
