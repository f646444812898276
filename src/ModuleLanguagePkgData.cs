/*
 * Wraps a listed language package and loads its word table on demand through ReadMetaData, caching
 * it until IsMetaDirty is set. Both Translate overloads go through MetaData, so a dirty package
 * reloads and clears its flag on the next translation. With no loaded metadata, both hand back the
 * key itself.
 */
using System;

namespace VLabPlatform
{
    /// <summary>
    /// 语言包模块数据
    /// </summary>
    public class ModuleLanguagePkgData
    {
		private bool isMetaDirty = false;

        /// <summary>
        /// 设置元数据缓存有效性（用于下次调用 MetaData 时刷新元数据）
        /// </summary>
		[System.Obsolete("Use IsMetaDirty instead.")]
        public void SetMetaDirty()
        {
            IsMetaDirty = true;
        }

        /// <summary>
        /// This setter stores the value given, so assigning false cancels a pending reload.
        /// </summary>
        public bool IsMetaDirty
        {
            get
            {
                return isMetaDirty;
            }
            set
            {
                isMetaDirty = value;
            }
        }

        public ModuleLanguagePkgData(AbstractLanguagePkgModuleData moduleData)
		{
			this.ModuleData = moduleData;
		}

        /// <summary>
        /// 获取模块数据
        /// </summary>
        public AbstractLanguagePkgModuleData ModuleData { get; internal set; }

        private AbstractLanguagePkgMetaData metaData = null;
        /// <summary>
        /// 获取语言包元数据
        /// </summary>
        public AbstractLanguagePkgMetaData MetaData
        {
            get
            {
                // A null read is not cached and is retried on every access.
                if (metaData == null || isMetaDirty)
                {
                    metaData = ModuleData.ReadMetaData();
                    isMetaDirty = false;
                }
                return metaData;
            }
        }

        /// <summary>
        /// 返回语言包模块的身份码
        /// </summary>
        public string Code
        {
            get
            {
                return ModuleData.Code;
            }
        }

        /// <summary>
        /// 返回语言包 Code
        /// </summary>
        public string LanguageCode
        {
            get
            {
                return ModuleData.LanguageCode;
            }
        }

        /// <summary>
        /// 翻译语言包中的一个词条
        /// </summary>
        /// <param name="wordKey">词条的键</param>
        /// <returns>词条的值。如果键不存在，原样返回 wordKey</returns>
        public string Translate(string wordKey)
        {
            if (MetaData != null)
                return MetaData.Translate(wordKey);
            // With no metadata the key is returned unchanged. Callers such as the Name getters
            // read that as "no translation".
            return wordKey;
        }

        /// <summary>
        /// 翻译语言包中的一个词条
        /// </summary>
        /// <param name="wordKey">词条的键</param>
        /// <param name="keyValue">词条的值</param>
        /// <returns>如果键存在或者词条已经被初始化过，返回真</returns>
        public bool Translate(string wordKey, out string keyValue)
        {
            // Set before the null check so the out value is the key even when no metadata is
            // loaded. A loaded table then overwrites it.
            keyValue = wordKey;
            if (MetaData == null)
                return false;
            return MetaData.Translate(wordKey, out keyValue);
        }
    }
}
