/*
 * Parses equipment listed for requested codes and runs the equipment post-processor with those
 * codes and append off. It records success when a list came back and refreshes the equipment
 * cache. ResponseResult returns null when there is no NewLabDataManager, and otherwise returns the
 * manager's view of the list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleEquipmentCodesResponse : NewModuleResponse
    {
        private readonly List<NewModuleEquipment> equipments = null;

        public override object ResponseResult
        {
            get
            {
                // The guard matters because DataManager comes from an as-cast and can be null;
                // equipments itself is passed on even when it is null.
                if (DataManager == null)
                {
                    return null;
                }

                return DataManager.GetEquipments(equipments);
            }
        }

        public NewModuleEquipmentCodesResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    equipments = JsonConvert.DeserializeObject<List<NewModuleEquipment>>(respText);
                }

                 //公共处理
                EquipmentPostProcesser.PostProcess(equipments, reqCodes, false);

                // The status is raised before the refresh, so an exception from RefreshEquipments
                // still leaves success recorded, with the error logged as a warning.
                ResponseStatus |= (equipments != null);

                DataManager.RefreshEquipments(equipments);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleEquipmentCodesResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
