/*
 * Describes a module's unpacked metadata and works out where its files live under the configured
 * resource root. GetUnpackPath is the shared path rule, also used by AbstractModuleData, and
 * UnpackPath, MetaFilePath and the language checks all build on it. Subclasses supply the module's
 * fields and the object that WriteMetaToFile serializes into Meta.json.
 */
using System;
using System.IO;
using Newtonsoft.Json;


namespace VLabPlatform
{
    public abstract class AbstractModuleMetaData
    {
        public abstract string Code { get; }
        public abstract string Name { get; }
        public abstract string Id { get; }
        public abstract string Version { get; }
        public abstract string ModelVersion { get; }
        public abstract string ReleaseNum { get; }
        public abstract bool IsIntact { get; internal set; }

        [Newtonsoft.Json.JsonIgnore]
        internal IVLabPlatContext context = null;

        internal AbstractModuleMetaData(IVLabPlatContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Returns true only when three things hold: a language other than "zh_CN" is asked for,
        /// the module has a Language folder, and that folder lacks a file named after the language.
        /// For example, "en_US" with Language/ present but no en_US.json gives true.
        /// </summary>
        public virtual bool IsNeedDownLanguagePkg(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                return false;
            }

            // "zh_CN" is PlatCoreConfig's default language and never needs a package; the
            // comparison is ordinal and case-sensitive.
            if (languageCode.Equals("zh_CN"))
            {
                return false;
            }

            // A module with no Language folder is treated as having no translations to fetch.
            if (!Directory.Exists(string.Format("{0}/{1}/", UnpackPath, "Language")))
            {
                return false;
            }

            if (IsLanguagePkgExist(languageCode))
            {
                return false;
            }

            return true;
        }

        public virtual bool IsLanguagePkgExist(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                return false;
            }

            return File.Exists(string.Format("{0}/{1}/{2}.json", UnpackPath, "Language", languageCode));
        }

        public virtual string UnpackPath { get { return GetUnpackPath(context, Code); } }

        [Obsolete("Use UnpackPath instead.")]
        public string LocalLuaDir { get { return UnpackPath; } }

        /// <summary>
        /// Joins the root, the code and PlatformHelper.PublishStandalone, then adds "/", with no
        /// separator between root and code. The root must therefore end with one; for example, root
        /// "Res/" and code "Lab1" give "Res/Lab1", then the PublishStandalone value, then "/".
        /// </summary>
        public static string GetUnpackPath(IVLabPlatContext context, string code, string resType = null)
        {
            string rootPath = context.Config.ResourcePath;

            // Only Local mode with resType "DRUG" or "RESOURCE" swaps the root; any other mode or
            // type keeps Config.ResourcePath.
            if (context.Config.RunTimeMode == RunTimeMode.Local)
            {
                switch (resType)
                {
                    case "DRUG":
                        // In Local mode the context itself is the LocalModuleManager.
                        rootPath = (context as LocalModuleManager).LabElementDrugPath;
                        break;
                    case "RESOURCE":
                        rootPath = (context as LocalModuleManager).LabElementPrefabsPath;
                        break;
                }
            }

            return string.Format("{0}{1}{2}/", rootPath, code, PlatformHelper.PublishStandalone);
        }

        internal static string GetMetaFilePath(IVLabPlatContext context, string code, string resType = null)
        {
            return string.Format("{0}/Meta.json", GetUnpackPath(context, code, resType));
        }

        /// <summary>
        /// Returns without writing when there is no meta object, it serializes to an empty string,
        /// or there is no path. File.WriteAllText overwrites an existing file, and its failures,
        /// such as a missing folder, are logged rather than thrown.
        /// </summary>
        internal virtual void WriteMetaToFile()
        {
            if (MetaObject == null)
            {
                return;
            }

            string jsonStr = JsonConvert.SerializeObject(MetaObject);
            if (string.IsNullOrEmpty(jsonStr))
            {
                return;
            }

            if (string.IsNullOrEmpty(MetaFilePath))
            {
                return;
            }

            try
            {
                File.WriteAllText(MetaFilePath, jsonStr);
            }
            catch (Exception e)
            {
                LogUtility.LogError("[AbstractModuleMetaData] WriteMetaToFile exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Overridable, and WriteMetaToFile reads the target through this property, so a subclass
        /// can write Meta.json elsewhere.
        /// </summary>
        protected virtual string MetaFilePath { get { return string.Format("{0}/Meta.json", UnpackPath); } }
        protected abstract object MetaObject { get; }
    }
}
