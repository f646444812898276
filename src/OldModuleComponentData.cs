/*
 * Exposes an OldModuleEquipment record as component module data, mostly by passing its fields
 * through; Code and Id both return its name. When built from a meta object, it also keeps that
 * meta so Dependencies can be derived; when built from the equipment alone, Dependencies is null.
 * ReadMetaData loads the meta separately from the .ndlab file under UnpackPath.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VLabPlatform
{
    internal class OldModuleComponentData : AbstractComponentModuleData
    {
        private readonly OldModuleEquipment component;
        private readonly OldModuleEquipmentMeta cmpMeta;

        public OldModuleComponentData(IVLabPlatContext context, OldModuleEquipment component)
			:base(context)
		{
            this.component = component;
        }

        /// <summary>
        /// Converts the meta into equipment fields through ParseToModuleData and keeps both.
        /// </summary>
        public OldModuleComponentData(IVLabPlatContext context, OldModuleEquipmentMeta cmpMeta)
            : base(context)
        {
            this.cmpMeta = cmpMeta;
            this.component = cmpMeta.ParseToModuleData();
        }

        public override string Code
        {
            get { return component.name; }
        }

        public override string Name
        {
            get { return component.cname; }
        }

        public override string Id
        {
            get { return component.name; }
        }

        public override string Version
        {
            get { return this.component.version; }
        }

        public override string PackageUrl
        {
            get { return this.component.url; }
        }

        public override string Status
        {
            get { return this.component.status; }
        }

        public override string ReleaseNum
        {
            get { return string.Empty; }
        }

        public override string Type
        {
            get { return component.type; }
        }

        /// <summary>
        /// A new OldModuleComponentMetaData is made on every call, so its cached dependency list is
        /// not reused between reads.
        /// </summary>
        public override List<AbstractDependency> Dependencies
        {
            get
            {
                if (cmpMeta == null)
                    return null;

                OldModuleComponentMetaData metaData = new OldModuleComponentMetaData(this.context, cmpMeta);
                return metaData.Dependencies;
            }
        }

        public override List<string> Platforms
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// E.g. UnpackPath "/x" and Code "beaker" give "/x/beaker.ndlab".
        /// </summary>
        public override string MetaFilePath
        {
            get { return string.Format("{0}/{1}.ndlab", this.UnpackPath, Code); }
        }

        /// <summary>
        /// Returns null when the file is absent or when its JSON fails to map onto
        /// OldModuleEquipmentMeta; only the mapping failure is logged, with its stack trace.
        /// </summary>
        internal override AbstractComponentMetaData ReadMetaData()
        {
            if (!File.Exists(MetaFilePath))
                return null;

            try
            {
                var meta = LitJson.JsonMapper.ToObject<OldModuleEquipmentMeta>(FileReader.ReadStringFromFile(MetaFilePath));
                return new OldModuleComponentMetaData(this.context, meta);
            }
            catch (System.Exception e)
            {
                LogUtility.LogError("[OldModuleComponentData] ReadMetaData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }

            return null;
        }
    }
}
