/*
 * Gives each module record a folder on disk and reads the JSON files unpacked into it. The folder
 * comes from the context's config and the module's Code through
 * AbstractModuleMetaData.GetUnpackPath. Every path property and reader depends on context, so the
 * constructor must set it before any of them is used. The two readers turn a JSON list into
 * platform metadata objects. They return null when the file is absent, cannot be read or parses to
 * null, and log any exception instead of throwing it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;

namespace VLabPlatform
{
    public abstract class AbstractModuleData
    {
        public abstract string Code { get; }
        public abstract string Name { get; }
        public abstract string Id { get; }
        public abstract string Version { get; }
        public abstract string PackageUrl { get; }
        public abstract string Status { get; }
        public abstract string ReleaseNum { get; }

        /// <summary>
        /// Kept out of JSON so that serializing a module record leaves out the platform context
        /// that the path properties read.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        internal IVLabPlatContext context = null;

        /// <summary>
        /// True when the unpack folder exists; it does not check for Meta.json or any other file
        /// inside it.
        /// </summary>
        public virtual bool IsMetaExist { get { return Directory.Exists(UnpackPath); } }

        /// <summary>
        /// No resource type is passed, so the path always starts at Config.ResourcePath, even for
        /// drugs or resources in Local mode.
        /// </summary>
        public virtual string UnpackPath { get { return AbstractModuleMetaData.GetUnpackPath(context, Code); } }

        public virtual string MetaFilePath { get { return string.Format("{0}/Meta.json", UnpackPath); } }

        public virtual string MenuFilePath
        {
            get
            {
                string fPath = string.Format("{0}/Menu.json", UnpackPath);
                // Only in Local mode does a missing Menu.json fall back to a file named after the
                // code. For example, Code "Abc" gives UnpackPath followed by "/Abc.json", and that
                // path is returned whether or not the file exists.
                if (context.Config.RunTimeMode == RunTimeMode.Local && !File.Exists(fPath))
                {
                    fPath = string.Format("{0}/{1}.json", UnpackPath, Code);
                }
                return fPath;
            }
        }

        internal List<IntroduceMetaData> ReadIntroduces()
        {
            string fPath = string.Format("{0}/EquipmentIntrocement.json", UnpackPath);
            if (!File.Exists(fPath))
            {
                return null;
            }

            try
            {
                List<NMIntroduceMeta> list = JsonConvert.DeserializeObject<List<NMIntroduceMeta>>(FileReader.ReadStringFromFile(fPath));
                if (list != null)
                {
                    List<IntroduceMetaData> theList = new List<IntroduceMetaData>();
                    foreach (NMIntroduceMeta meta in list)
                    {
                        // Each entry is wrapped together with this module's context and Code,
                        // while illustrations are wrapped from the entry alone.
                        theList.Add(new NMIntroduceMetaData(context, Code, meta));
                    }
                    return theList;
                }
            }
            catch (Exception e)
            {
                // Read and parse failures both end here; after logging, the method falls through
                // to return null.
                LogUtility.LogError("[AbstractModuleData] ReadIntroduceMetaData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }

            return null;
        }

        internal List<IllustrationMetaData> ReadIllustrations()
        {
            string fPath = string.Format("{0}/EquipmentPictures.json", UnpackPath);
            if (!File.Exists(fPath))
            {
                return null;
            }

            try
            {
                List<NMIllustrationMeta> list = JsonConvert.DeserializeObject<List<NMIllustrationMeta>>(FileReader.ReadStringFromFile(fPath));
                if (list != null)
                {
                    List<IllustrationMetaData> theList = new List<IllustrationMetaData>();
                    foreach (NMIllustrationMeta meta in list)
                    {
                        theList.Add(new NMIllustrationMetaData(meta));
                    }
                    return theList;
                }
            }
            catch (Exception e)
            {
                LogUtility.LogError("[AbstractModuleData] ReadIllustrationMetaData exception: {0}\r\n{1}", e.Message, e.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Internal, so only types in this assembly can derive from this class.
        /// </summary>
        internal AbstractModuleData(IVLabPlatContext context)
        {
            this.context = context;
        }

    }
}
