/*
 * Adapts a NewModuleInstallation listing entry to AbstractInstallationModuleData. Fields pass
 * through unchanged, except that non-empty package and icon URLs go through the context service's
 * CDN translation. ReadMetaData loads the installation meta JSON from the base class's
 * MetaFilePath and wraps the result in NewModuleInstallationMetaData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace VLabPlatform
{
    /// <summary>
    /// Module安装形成的装备(设备)的数据类
    /// </summary>
    internal class NewModuleInstallationData : AbstractInstallationModuleData
    {
        /// <summary>
        /// Source for every getter; it is dereferenced without a null check.
        /// </summary>
        private readonly NewModuleInstallation installation;

        public NewModuleInstallationData(IVLabPlatContext context, NewModuleInstallation installation)
            : base(context)
        {
            this.installation = installation;
        }

        public override string Id
        {
            get { return installation.Id; }
        }

        public override string Code
        {
            get { return installation.Code; }
        }

        public override string Name
        {
            get { return installation.Name; }
        }

        public override string Version
        {
            get { return installation.Version; }
        }

        public override string PackageUrl
        {
            get
            {
                // A null or empty URL returns string.Empty without calling the CDN translation.
                if (string.IsNullOrEmpty(installation.PackageUrl))
                    return string.Empty;

                return context.Service.TransCdnAddress(installation.PackageUrl);
            }
        }

        public override string Status
        {
            get { return installation.Status; }
        }

        public override string ReleaseNum
        {
            get { return installation.ReleaseNum; }
        }

        public override string IconUrl
        {
            get
            {
                // The same empty-string shortcut applies to the icon URL.
                if (string.IsNullOrEmpty(installation.IconUrl))
                    return string.Empty;

                return context.Service.TransCdnAddress(installation.IconUrl);
            }
        }

        public override System.Collections.Generic.List<string> Tags
        {
            get { return installation.Tags; }
        }

        /// <summary>
        /// Exposes the listing's Keywords list instance under the base class's KeyWords name.
        /// </summary>
        public override List<string> KeyWords
        {
            get { return installation.Keywords; }
        }

        /// <summary>
        /// Returns null when the meta file is missing, fails to parse or parses to null. Exceptions
        /// are logged and swallowed.
        /// </summary>
        internal override AbstractInstallationMetaData ReadMetaData()
        {
            if (!File.Exists(MetaFilePath))
                return null;

            try
            {
                // The file is read whole as a string and parsed with Newtonsoft.Json into
                // NewModuleInstallationMeta.
                NewModuleInstallationMeta meta = Newtonsoft.Json.JsonConvert.DeserializeObject<NewModuleInstallationMeta>(FileReader.ReadStringFromFile(MetaFilePath));
                if (meta != null)
                {
                    return new NewModuleInstallationMetaData(context, meta);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError("[NewModuleInstallationData] ReadMetaData exception: {0}\r\n{1}", ex.Message, ex.StackTrace);
            }

            return null;
        }
    }
}
