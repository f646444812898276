/*
 * Parses a batch language package reply into a list, drops entries that fail CheckValid, and hands
 * the rest to the data manager. A missing or empty list still counts as success. Any exception is
 * logged as a warning, and ResponseStatus is then left unset by this constructor.
 */
namespace VLabPlatform
{
    using System;
    using System.Collections.Generic;

    internal class NMLanguagePkgListResponse : NewModuleResponse
    {
        private readonly List<NMLanguagePkg> pkgs;

        public NMLanguagePkgListResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                // CheckNeedDeserialize, inherited from the base class, decides whether the text
                // gets parsed. When it returns false, pkgs stays null.
                if (this.CheckNeedDeserialize(respStatus, respText))
                {
                    this.pkgs = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NMLanguagePkg>>(respText);
                }

                //CDN返回数据出错，key不存在
                if (this.pkgs == null || this.pkgs.Count < 1)
                {
                    this.ResponseStatus = true;
                }
                else
                {
                    //检查Item元素中包含Code为空，或者Version为空的元素，这种元素被忽略
                    for (int i = this.pkgs.Count - 1; i >= 0; i--)
                    {
                        // Walking backwards keeps the remaining indexes valid while RemoveAt
                        // shifts later items down.
                        if (!this.pkgs[i].CheckValid())
                        {
                            this.pkgs.RemoveAt(i);
                        }
                    }

                    this.ResponseStatus = true;
                    this.DataManager.RefreshLanguagePkgs(this.pkgs);
                }
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NMLanguagePkgListResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }

        public override object ResponseResult
        {
            get
            {
                // Computed on every read from the data manager using pkgs, which is null when
                // nothing was parsed.
                return this.DataManager.GetLanguagePkgs(this.pkgs);
            }
        }
    }
}
