/*
 * Parses one page of drugs together with its server total. The constructor post-processes and
 * caches the page items, and ResponseResult pairs the cached drugs with TotalCount in a
 * ModuleDrugDataList.
 */
using Newtonsoft.Json;
using System;

namespace VLabPlatform
{
    public class NewModuleDrugPageResponse : NewModuleResponse
    {
        private readonly NewModuleDrugsPageJson pageJson = null;

        public override object ResponseResult
        {
           get
           {
                // Returns null when the page did not deserialize; DataManager is not checked, so a
                // missing NewLabDataManager makes this getter throw.
                if(null == pageJson)
                {
                    return null;
                }

                var drugs = DataManager.GetDrugs(pageJson.Items);
                return new ModuleDrugDataList() { TotalCount = pageJson.TotalCount, Items = drugs };
            }
        }

        public NewModuleDrugPageResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    pageJson = JsonConvert.DeserializeObject<NewModuleDrugsPageJson>(respText);
                }

                //公共处理
                DrugPostProcesser.PostProcess(pageJson?.Items, null, false);

                // The null-conditional passes null Items onward when the page did not deserialize,
                // instead of throwing here.
                DataManager.RefreshDrugs(pageJson?.Items);

                // Here the status is recorded after the refresh, so a refresh that throws leaves
                // it unraised.
                ResponseStatus |= (pageJson != null);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleDrugPageResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }
}
