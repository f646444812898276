/*
 * Parses an old-service component reply with LitJson into OldModuleEquipment records and refreshes
 * the OldLabDataManager's components. It returns early, leaving the status untouched, when
 * CheckNeedDeserialize declines, and it logs parse or refresh failures as errors.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace VLabPlatform
{
    public class OldModuleComponentResponse : OldModuleResponse
    {
        private readonly List<OldModuleEquipment> components = null;

        public override object ResponseResult
        {
            get { return DataManager.GetComponents(components); }
        }

        public OldModuleComponentResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            if (!CheckNeedDeserialize(respStatus, respText))
            {
                return;
            }

            try
            {
                // Components use the OldModuleEquipment shape, and ResponseResult asks the manager
                // for them as components.
                components = JsonMapper.ToObject<List<OldModuleEquipment>>(respText);
                ResponseStatus = true;

                DataManager.RefreshComponents(components);
            }
            catch (Exception e)
            {
                LogUtility.LogError("[OldModuleComponentResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
