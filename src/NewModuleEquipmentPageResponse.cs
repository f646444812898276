/*
 * Parses a page of equipment with its server total, then post-processes and caches the page items.
 * ResponseResult returns the cached equipment with TotalCount as a ModuleEquipmentDataList.
 */
using Newtonsoft.Json;
using System;

namespace VLabPlatform
{
    public class NewModuleEquipmentPageResponse : NewModuleResponse
    {
        private readonly NewModuleEquipmentPageJson pageJson = null;

        public override object ResponseResult
        {
            get
            {
                // Returns null when the page did not deserialize; the manager is not null-checked,
                // so a missing NewLabDataManager makes this getter throw.
                if(null == pageJson)
                {
                    return null;
                }

                var equipments = DataManager.GetEquipments(pageJson.Items);
                return new ModuleEquipmentDataList() { TotalCount = pageJson.TotalCount, Items = equipments };
            }
        }

        public NewModuleEquipmentPageResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                if(CheckNeedDeserialize(respStatus, respText))
                {
                    pageJson = JsonConvert.DeserializeObject<NewModuleEquipmentPageJson>(respText);
                }

                //公共处理
                EquipmentPostProcesser.PostProcess(pageJson?.Items, null, false);

                // The status is recorded before the refresh, the reverse of the drug page order,
                // so a failing refresh still leaves success raised.
                ResponseStatus |= (pageJson != null);

                // The null-conditional sends null Items to the refresh when no page was parsed.
                DataManager.RefreshEquipments(pageJson?.Items);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleEquipmentPageResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
