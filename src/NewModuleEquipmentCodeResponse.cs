/*
 * Handles a reply holding a single equipment. The constructor deserializes it, hands it by ref
 * with the requested codes to the equipment post-processor, records success and refreshes the
 * cache. ResponseResult wraps it in a one-item list for the manager lookup.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleEquipmentCodeResponse : NewModuleResponse
    {
        private readonly NewModuleEquipment equipment = null;

        public override object ResponseResult
        {
            get
            {
                if (null == equipment)
                {
                    return null;
                }

                // DataManager is null when the context's manager is not a NewLabDataManager,
                // because the base property casts with as.
                if (DataManager == null)
                {
                    return null;
                }

                return DataManager.GetEquipments(new List<NewModuleEquipment>() { equipment });
            }
        }

        public NewModuleEquipmentCodeResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<string> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    equipment = JsonConvert.DeserializeObject<NewModuleEquipment>(respText);
                }

                //公共处理
                EquipmentPostProcesser.PostProcess(ref equipment, reqCodes);

                // This only raises the status; a null equipment leaves the base value as it was.
                ResponseStatus |= (equipment != null);

                // With a null manager this call throws, and the catch logs a warning while the
                // status raised above stays set.
                DataManager.RefreshEquipment(equipment);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleEquipmentCodeResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
