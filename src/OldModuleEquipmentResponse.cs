/*
 * Parses an old-service equipment list with LitJson and refreshes the OldLabDataManager's
 * equipment cache. It returns early with the status untouched when no deserializing is needed, and
 * it logs any parse or refresh exception as an error.
 */
using System;
using LitJson;
using System.Collections.Generic;

namespace VLabPlatform
{
    internal class OldModuleEquipmentResponse : OldModuleResponse
    {
        private List<OldModuleEquipment> equipments = null;

        public override object ResponseResult
        {
            get { return DataManager.GetEquipments(equipments); }
        }

        public OldModuleEquipmentResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            if (!CheckNeedDeserialize(respStatus, respText))
            {
                return;
            }

            try
            {
                equipments = JsonMapper.ToObject<List<OldModuleEquipment>>(respText);
                // The status is set before the refresh, so an exception from RefreshEquipments
                // leaves success recorded.
                ResponseStatus = true;

                DataManager.RefreshEquipments(equipments);
            }
            catch (Exception e)
            {
                LogUtility.LogError("[OldModuleEquipmentResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
