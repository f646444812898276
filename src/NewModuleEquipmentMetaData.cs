/*
 * Presents a deserialized NewModuleEquipmentMeta as AbstractEquipmentMetaData. Most values pass
 * straight through, and file locations are derived from unpack paths provided by the base class.
 * Local run-time mode changes three things: IsIntact always reads true, and both PreviewIcon and
 * MenuJsonPath fall back to names built from Code when the default file is absent. BundlePath
 * locates the asset bundle by probing candidates in a fixed order under the unpack directory of
 * the first RESOURCE dependency.
 */
using System.Collections.Generic;
using System.IO;

namespace VLabPlatform
{
    /// <summary>
    /// 新模块的装备(设备)的元数据
    /// </summary>
    internal class NewModuleEquipmentMetaData : AbstractEquipmentMetaData
    {
        /// <summary>
        /// May be the same object NewModuleComponentMetaData holds, in which case IsIntact writes
        /// from either wrapper reach both.
        /// </summary>
        private readonly NewModuleEquipmentMeta meta;
        private List<AbstractDependency> dependencies;


        public NewModuleEquipmentMetaData(IVLabPlatContext context, NewModuleEquipmentMeta meta) : base(context)
        {
            this.meta = meta;
        }

        public override string Id
        {
            get { return meta.Id; }
        }

        public override string Code
        {
            get { return meta.Code; }
        }

        public override string Name
        {
            get { return meta.Name; }
        }

        public override string Version
        {
            get { return meta.Version; }
        }

        public override string ModelVersion
        {
            get { return meta.ModelVersion; }
        }

        public override string ReleaseNum
        {
            get { return meta.ReleaseNum; }
        }

        public override string PreviewIcon
        {
            get
            {
                // Default relative icon path, used when Preview or its Icon is null or empty.
                string icon = "Images/Icon.png";
                if (meta.Preview != null && !string.IsNullOrEmpty(meta.Preview.Icon))
                {
                    icon = meta.Preview.Icon;
                }

                string iconPath = string.Format("{0}/{1}", UnpackPath, icon);

                // Outside Local mode the joined path is returned even if no file exists there.
                if (context.Config.RunTimeMode == RunTimeMode.Local)
                {
                    // The Local fallback replaces the icon's file name (without its extension)
                    // with Code; for example, "Images/Icon.png" with Code "lamp" becomes
                    // "Images/lamp.png". Replace changes every occurrence of that name in the
                    // path, and the resulting path is returned whether or not a file exists there.
                    if (!File.Exists(iconPath) && !string.IsNullOrEmpty(icon))
                    {
                        string name = Path.GetFileNameWithoutExtension(icon);
                        icon = icon.Replace(name, Code);

                        iconPath = string.Format("{0}/{1}", UnpackPath, icon);
                    }
                }

                return iconPath;
            }
        }

        public override string LuaAgent
        {
            get { return meta.LuaAgent; }
        }

        public override string NumberName
        {
            get { return meta.NumberName; }
        }

        public override string ResourceType
        {
            get { return meta.ResourceType; }
        }

        public override bool IsSlave
        {
            get { return meta.IsSlave; }
        }

        public override bool IsHidden
        {
            get { return meta.IsHidden; }
        }

        public override int TypeID
        {
            get { return meta.TypeId; }
        }

        public override List<string> Tags
        {
            get { return meta.Tags; }
        }

        /// <summary>
        /// This type has no combined sub-equipment, and callers receive null rather than an empty
        /// collection.
        /// </summary>
        public override ICollection<SubEquipData> CombineEquips
        {
            get { return null; }
        }


        public override List<AbstractDependency> Dependencies
        {
            get
            {
                // Built once from meta.Dependencies and cached; a null or empty source yields an
                // empty list.
                if (dependencies == null)
                {
                    dependencies = new List<AbstractDependency>();

                    if (meta.Dependencies != null && meta.Dependencies.Count > 0)
                    {
                        foreach (NewMetaDependencyItem i in meta.Dependencies)
                            dependencies.Add(new NewModuleDependency(i));
                    }
                }

                return dependencies;
            }
        }

        /// <summary>
        /// Returns the first dependency whose ResourceType is exactly "RESOURCE", or null when none
        /// matches.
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

        public override string MenuJsonPath
        {
            get
            {
                // Uses Menu.json under the unpack path. In Local mode, if that file is missing, it
                // uses <Code>.json instead, without checking that the replacement exists.
                string jf = string.Format("{0}/Menu.json", UnpackPath);

                if (context.Config.RunTimeMode == RunTimeMode.Local)
                {
                    if (!File.Exists(jf))
                        jf = string.Format("{0}/{1}.json", UnpackPath, Code);
                }

                return jf;
            }
        }

        /// <summary>
        /// 获取资源包路径
        /// </summary>
        public override string BundlePath
        {
            get
            {
                // With no RESOURCE dependency there is no bundle, so an empty string is returned.
                if (DependentResource == null)
                    return string.Empty;

                string rCode = DependentResource.Code;
                // Bundles are looked up under the resource dependency's own unpack directory, not
                // under this equipment's directory.
                string unpackPath = GetUnpackPath(context, rCode, "RESOURCE");

                #region search resource/resource.ab

                // Probing order is resource/resource.ab, then resource/<equipment
                // code>.assetbundle, then resource/<resource code>.assetbundle; the first existing
                // file wins. Codes are lowercased in the file names.
                string resourceAbPath = string.Format("{0}/resource/resource.ab", unpackPath);
                if (File.Exists(resourceAbPath))
                    return resourceAbPath;

                #endregion

                #region search resource/[Code].assetbundle

                string codeBundlePath = string.Format("{0}/resource/{1}.assetbundle", unpackPath, Code.ToLower());
                if (File.Exists(codeBundlePath))
                    return codeBundlePath;

                #endregion

                #region search resource/[ResourceCode].assetbundle

                string resourceBundlePath = string.Format("{0}/resource/{1}.assetbundle", unpackPath, rCode.ToLower());
                if (File.Exists(resourceBundlePath))
                    return resourceBundlePath;

                #endregion

                #region search AssetBundle/[ResourceCode].assetbundle

                // This last candidate is returned without an existence check, so callers can
                // receive the path of a file that does not exist.
                return string.Format("{0}/AssetBundle/{1}.assetbundle", unpackPath, rCode.ToLower());

                #endregion
            }
        }

        /// <summary>
        /// 获取资源包中的PREFAB模型路径
        /// </summary>
        public override string PrefabPath
        {
            get
            {
                // Without a RESOURCE dependency the prefab path is an empty string.
                if (DependentResource == null)
                    return string.Empty;

                string rCode = DependentResource.Code;
                // Concatenates the resource code and the PublishStandalone value with no
                // separator; for example, resource code "R1" and Code "lamp" give
                // "ElementResource/LabElementPrefabs/R1<standalone>/lamp".
                return string.Format("{0}{1}{2}/{3}"
                                    , "ElementResource/LabElementPrefabs/"
                                    , rCode
                                    , PlatformHelper.PublishStandalone
                                    , Code);
            }
        }

        public override bool IsIntact
        {
            get
            {
                // Local run-time mode always reports the equipment as complete; the setter still
                // writes the stored flag.
                if (context.Config.RunTimeMode == RunTimeMode.Local)
                    return true;

                return meta.IsIntact;
            }
            internal set
            {
                meta.IsIntact = value;
            }
        }

        protected override object MetaObject
        {
            get { return meta; }
        }
    }
}
