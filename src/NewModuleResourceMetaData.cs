/*
 * Wraps a deserialized NewModuleResourceMeta as AbstractResourceMetaData using direct pass-through
 * getters. The unpack directory comes from Code under the "RESOURCE" category, matching
 * NewModuleResourceData. IsIntact reads true in Local run-time mode, while its setter always
 * writes the stored flag.
 */
using System;
using LitJson;

namespace VLabPlatform
{
    /// <summary>
    /// 资源模块的元数据类
    /// </summary>
    internal class NewModuleResourceMetaData : AbstractResourceMetaData
    {
        /// <summary>
        /// The reference is readonly, but the object's IsIntact can still change through the setter
        /// below.
        /// </summary>
        private readonly NewModuleResourceMeta meta;

        public NewModuleResourceMetaData(IVLabPlatContext context, NewModuleResourceMeta meta)
            : base(context)
        {
            this.meta = meta;
        }

        public override string Code
        {
            get { return meta.Code; }
        }

        public override string Name
        {
            get { return meta.Name; }
        }

        public override string Id
        {
            get { return meta.Id; }
        }

        public override string Platform
        {
            get { return meta.Platform; }
        }

        public override string ResourceType
        {
            get { return meta.ResourceType; }
        }

        public override int Quality
        {
            // Evaluates to 5 when the meta file had no Quality key.
            get { return meta.Quality; }
        }

        public override string ConcreteType
        {
            get { return meta.ConcreteType; }
        }

        public override string Version
        {
            get { return meta.Version; }
        }

        public override string ReleaseNum
        {
            get { return meta.ReleaseNum; }
        }

        public override string ModelVersion
        {
            get { return meta.ModelVersion; }
        }

        public override string Format
        {
            get { return meta.Format; }
        }

        public override bool IsIntact
        {
            get
            {
                // In Local run-time mode the resource is always reported as complete.
                if (context.Config.RunTimeMode == RunTimeMode.Local)
                    return true;

                return meta.IsIntact;
            }
            internal set
            {
                meta.IsIntact = value;
            }
        }

        public override string UnpackPath
        {
            get
            {
                // The same Code and "RESOURCE" arguments as NewModuleResourceData.UnpackPath, so
                // both point at one directory.
                return GetUnpackPath(context, Code, "RESOURCE");
            }
        }

        protected override object MetaObject
        {
            get { return meta; }
        }
    }
}
