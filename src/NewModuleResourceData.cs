/*
 * Adapts a NewModuleResource listing entry to AbstractResourceModuleData. Plain fields pass
 * through, and non-empty package URLs go through the context service's CDN translation. The unpack
 * directory is derived from Code under the "RESOURCE" category. ReadMetaData parses the resource
 * meta file into NewModuleResourceMetaData and returns null for a missing file, a null parse or an
 * exception; only the exception is logged.
 */
using System;
using System.IO;
using LitJson;
using Newtonsoft.Json;

namespace VLabPlatform
{
    /// <summary>
    /// Module安装形成的资源的数据类
    /// </summary>
    internal class NewModuleResourceData : AbstractResourceModuleData
    {
        private readonly NewModuleResource resource;

        public NewModuleResourceData(IVLabPlatContext context, NewModuleResource resource)
            : base(context)
        {
            this.resource = resource;
        }

        public override string Code
        {
            get { return resource.Code; }
        }

        public override string Name
        {
            get { return resource.Name; }
        }

        public override string Id
        {
            get { return resource.Id; }
        }

        public override string Version
        {
            get { return resource.Version; }
        }

        public override string PackageUrl
        {
            get
            {
                // A null or empty URL returns string.Empty without calling the CDN translation.
                if (string.IsNullOrEmpty(resource.PackageUrl))
                    return string.Empty;

                return context.Service.TransCdnAddress(resource.PackageUrl);
            }
        }

        public override string Status
        {
            get { return resource.Status; }
        }

        public override string ReleaseNum
        {
            get { return resource.ReleaseNum; }
        }

        public override string ConcreteType
        {
            get { return resource.ConcreteType; }
        }

        /// <summary>
        /// Taken from the listing entry; an absent key leaves the int at 0, unlike the meta file's
        /// default of 5.
        /// </summary>
        public override int Quality
        {
            get { return resource.Quality; }
        }

        public override string UnpackPath
        {
            get
            {
                // Uses the same "RESOURCE" lookup as NewModuleResourceMetaData and the equipment
                // BundlePath, so all three resolve the same directory for a given code.
                return AbstractModuleMetaData.GetUnpackPath(context, Code, "RESOURCE");
            }
        }

        internal override AbstractResourceMetaData ReadMetaData()
        {
            // A missing file returns null without logging anything.
            if (!File.Exists(MetaFilePath))
                return null;

            try
            {
                // The file is read whole and parsed with Newtonsoft.Json; a top-level null yields
                // null.
                NewModuleResourceMeta meta = Newtonsoft.Json.JsonConvert.DeserializeObject<NewModuleResourceMeta>(FileReader.ReadStringFromFile(MetaFilePath));
                if (meta != null)
                {
                    return new NewModuleResourceMetaData(context, meta);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError("[NewModuleResourceData] ReadMetaData exception: {0}\r\n{1}", ex.Message, ex.StackTrace);
            }

            return null;
        }
    }
}
