
/*
 * Resource counterpart of the installation cache: Init calls Read after base setup, and entries
 * are identified by module Id. EstimateData requires ModuleData, and GetDataByCode returns the
 * first exact code match or null for an empty code.
 */
namespace VLabPlatform
{
    internal class OfflineResCache : OfflineCache<ModuleResourceData, OfflineResCache>
    {
        protected override void Init()
        {
            base.Init();

            Read();
        }

        protected override int GetItemIdx(ModuleResourceData data)
        {
            if (data == null)
                return -1;
            return _datas.FindIndex(n => n.ModuleData.Id == data.ModuleData.Id);
        }

        protected override bool EstimateData(ModuleResourceData data)
        {
            return data.ModuleData != null;
        }

        public override ModuleResourceData GetDataByCode(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;
            return _datas.Find(item => item.Code == code);
        }
    }
}
