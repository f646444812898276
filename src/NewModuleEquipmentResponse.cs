/*
 * Parses an equipment list fetched without requested codes and runs the equipment post-processor
 * with append set. It records success for a non-null list and refreshes the equipment cache, and
 * ResponseResult reads the items back through the NewLabDataManager.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleEquipmentResponse : NewModuleResponse
    {
        private readonly List<NewModuleEquipment> equipments = null;

        public override object ResponseResult
        {
            get { return DataManager.GetEquipments(equipments); }
        }

        public NewModuleEquipmentResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    equipments = JsonConvert.DeserializeObject<List<NewModuleEquipment>>(respText);
                }

                //公共处理
                EquipmentPostProcesser.PostProcess(equipments, null, true);

                // Json.NET yields null for a literal null body, and that leaves the status as the
                // base set it.
                ResponseStatus |= (equipments != null);

                DataManager.RefreshEquipments(equipments);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleEquipmentResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
