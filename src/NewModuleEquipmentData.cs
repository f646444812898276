/*
 * Adapts a NewModuleEquipment listing entry to AbstractEquipmentModuleData and reads the metadata
 * and menu JSON files at paths supplied by the base class. Package and icon URLs go through the
 * context service's CDN translation only when they are non-empty. Dependencies are converted once
 * and cached. DependentResource picks the first dependency whose ResourceType is "RESOURCE". Both
 * Read methods return null when the file is missing, when it parses to null or when an exception
 * occurs, and they log only the exception case.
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
    public class NewModuleEquipmentData : AbstractEquipmentModuleData
    {
        /// <summary>
        /// Getters dereference this entry without a null check, so construction requires a non-null
        /// entry.
        /// </summary>
        private NewModuleEquipment equipment;
        private List<AbstractDependency> dependencies;

        public NewModuleEquipmentData(IVLabPlatContext context, NewModuleEquipment equipment) : base(context)
        {
            this.equipment = equipment;
        }

        public override string Code
        {
            get { return equipment.Code; }
        }

        public override string Name
        {
            get
            {
                // Falls back to Code when Name is null or empty; for example, Name "" and Code
                // "abc" give "abc".
                if (string.IsNullOrEmpty(equipment.Name))
                    return equipment.Code;

                return equipment.Name;
            }
        }

        public override string Id
        {
            get { return equipment.Id; }
        }

        public override string Version
        {
            get { return equipment.Version; }
        }

        public override string PackageUrl
        {
            get
            {
                // A null or empty URL returns string.Empty without calling the CDN translation.
                if (string.IsNullOrEmpty(equipment.PackageUrl))
                    return string.Empty;

                return context.Service.TransCdnAddress(equipment.PackageUrl);
            }
        }

        public override string Status
        {
            get { return equipment.Status; }
        }

        public override string ReleaseNum
        {
            get { return equipment.ReleaseNum; }
        }

        public override string IconUrl
        {
            get
            {
                if (string.IsNullOrEmpty(equipment.IconUrl))
                    return string.Empty;

                return context.Service.TransCdnAddress(equipment.IconUrl);
            }
        }

        public override List<string> Tags
        {
            get { return equipment.Tags; }
        }

        public override List<AbstractDependency> Dependencies
        {
            get
            {
                // Built on first access and reused afterwards; a null or empty dependency list
                // yields an empty list.
                if (dependencies == null)
                {
                    dependencies = new List<AbstractDependency>();

                    if (equipment.Dependencies != null && equipment.Dependencies.Count > 0)
                    {
                        foreach (NewModuleDependencyItem i in equipment.Dependencies)
                            dependencies.Add(new NewModuleDependency(i));
                    }
                }

                return dependencies;
            }
        }

        public override List<string> Platforms
        {
            get { return equipment.Platforms; }
        }

        public override List<string> CustomTags
        {
            get { return equipment.CustomTags; }
        }

        /// <summary>
        /// Returns the first dependency whose ResourceType equals "RESOURCE" exactly
        /// (case-sensitive), or null when none matches.
        /// </summary>
        public override AbstractDependency DependentResource
        {
            get
            {
                if (Dependencies == null)
                    return null;

                foreach (AbstractDependency d in Dependencies)
                {
                    if (d.ResourceType == "RESOURCE")
                        return d;
                }

                return null;
            }
        }

        internal override AbstractEquipmentMetaData ReadMetaData()
        {
            // A missing file returns null without logging anything.
            if (!File.Exists(MetaFilePath))
                return null;

            try
            {
                // The file is read whole and parsed with Newtonsoft.Json; JSON whose top level is
                // null yields null, and the method then falls through to return null.
                NewModuleEquipmentMeta meta = Newtonsoft.Json.JsonConvert.DeserializeObject<NewModuleEquipmentMeta>(FileReader.ReadStringFromFile(MetaFilePath));
                if (meta != null)
                {
                    return new NewModuleEquipmentMetaData(context, meta);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError("[NewModuleEquipmentData] ReadMetaData exception: {0}\r\n{1}", ex.Message, ex.StackTrace);
            }

            return null;
        }

        internal override AbstractEquipmentMenuData ReadMenuData()
        {
            if (!File.Exists(MenuFilePath))
                return null;

            try
            {
                NewModuleEquipmentMenu menu = Newtonsoft.Json.JsonConvert.DeserializeObject<NewModuleEquipmentMenu>(FileReader.ReadStringFromFile(MenuFilePath));
                if (menu != null)
                {
                    // Passes this equipment's Code together with the parsed menu.
                    return new NewModuleEquipmentMenuData(context, Code, menu);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError("[NewModuleEquipmentData] ReadMenuData exception: {0}\r\n{1}", ex.Message, ex.StackTrace);
            }
            return null;
        }

        internal override List<IntroduceMetaData> ReadIntroduceMetaData()
        {
            return ReadIntroduces();
        }

        internal override List<IllustrationMetaData> ReadIllustrationMetaData()
        {
            return ReadIllustrations();
        }

        /// <summary>
        /// Requires an exact, case-sensitive tag match; an equipment with no tag list matches no
        /// classification.
        /// </summary>
        public override bool IsClassificate(string classificate)
        {
            if (equipment.Tags == null)
                return false;

            return equipment.Tags.Exists(tag => tag == classificate);
        }
    }
}
