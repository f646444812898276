/*
 * Defines the language package item used in request bodies and parses a single-package reply.
 * LanguagePkgItem requires a code and a version, and fills a missing language with the default.
 * NMLanguagePkgResponse deserializes the reply into pkg, discards it when it is invalid, and
 * otherwise passes it to the data manager. An absent package, an invalid package and a stored
 * package all mark the response successful. Exceptions are only logged as warnings.
 */
namespace VLabPlatform
{
    using System;
    using VLabInterface;

    internal class LanguagePkgItem
    {
        /// <summary>
        /// Used as the Language value at construction and again when CheckValid finds Language
        /// empty.
        /// </summary>
        private const string DefaultLanguage = "zh_CN";

        [Newtonsoft.Json.JsonProperty("code")]
        public string Code { get; set; }

        [Newtonsoft.Json.JsonProperty("version")]
        public string Version { get; set; }

        [Newtonsoft.Json.JsonProperty("language")]
        public string Language { get; set; } = DefaultLanguage;

        /// <summary>
        /// Has a side effect: when the item is valid and Language is empty, Language is rewritten
        /// to the default, so calling this can change the object.
        /// </summary>
        public bool CheckValid()
        {
            if (string.IsNullOrEmpty(this.Code) || string.IsNullOrEmpty(this.Version))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Language))
            {
                this.Language = DefaultLanguage;
            }
            return true;
        }
    }

    internal class NMLanguagePkgResponse : NewModuleResponse
    {
        private readonly NMLanguagePkg pkg;

        public NMLanguagePkgResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                if (this.CheckNeedDeserialize(respStatus, respText))
                {
                    this.pkg = Newtonsoft.Json.JsonConvert.DeserializeObject<NMLanguagePkg>(respText);
                }

                //CDN返回数据出错，key不存在
                if (pkg == null)
                {
                    this.ResponseStatus = true;
                }
                else
                {
                    //检查Item元素中包含Code为空，或者Version为空的元素，这种元素被忽略
                    if (!pkg.CheckValid())
                    {
                        this.ResponseStatus = true;
                        // Clearing pkg means ResponseResult asks the data manager for a null
                        // package rather than an invalid one.
                        this.pkg = null;
                    }
                    else
                    {
                        this.ResponseStatus = true;
                        // Only valid packages reach the data manager.
                        this.DataManager.RefreshLanguagePkg(this.pkg);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NMLanguagePkgResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }

        public override object ResponseResult
        {
            get
            {
                return this.DataManager.GetLanguagePkg(this.pkg);
            }
        }
    }
}
