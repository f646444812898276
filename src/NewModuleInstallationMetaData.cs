/*
 * Exposes a deserialized NewModuleInstallationMeta through AbstractInstallationMetaData. Its
 * fields are returned unchanged, including the Tags and Keywords list instances. IsIntact reads
 * true in Local run-time mode and the stored flag otherwise, while the setter always writes the
 * stored flag.
 */
using LitJson;
using System;

namespace VLabPlatform
{
    /// <summary>
    /// Keeps no cache; each getter reads installationMeta when called, so later changes to that
    /// object appear immediately.
    /// </summary>
    internal class NewModuleInstallationMetaData : AbstractInstallationMetaData
    {
        private NewModuleInstallationMeta installationMeta;

        public override string Id
        {
            get { return installationMeta.Id; }
        }

        public override string Code
        {
            get { return installationMeta.Code; }
        }

        public override string Name
        {
            get { return installationMeta.Name; }
        }

        public override string Version
        {
            get { return installationMeta.Version; }
        }

        public override string ModelVersion
        {
            get { return installationMeta.ModelVersion; }
        }

        public override string ReleaseNum
        {
            get { return installationMeta.ReleaseNum; }
        }

        public override System.Collections.Generic.List<string> Tags
        {
            get { return installationMeta.Tags; }
        }

        public override System.Collections.Generic.List<string> Keywords
        {
            get { return installationMeta.Keywords; }
        }

        public NewModuleInstallationMetaData(IVLabPlatContext context, NewModuleInstallationMeta installationMeta) : base(context)
        {
            this.installationMeta = installationMeta;
        }

        public override bool IsIntact
        {
            get
            {
                // In Local run-time mode the installation is always reported as complete.
                if (context.Config.RunTimeMode == RunTimeMode.Local)
                    return true;

                return installationMeta.IsIntact;
            }
            internal set
            {
                installationMeta.IsIntact = value;
            }
        }

        /// <summary>
        /// Hands the base class the deserialized meta object itself.
        /// </summary>
        protected override object MetaObject
        {
            get { return installationMeta; }
        }
    }
}
