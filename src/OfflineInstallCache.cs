/*
 * Holds installation entries on the shared offline cache base and calls Read right after base
 * initialization. Entries are identified by module Id, and EstimateData passes only entries that
 * have ModuleData.
 */
using LitJson;

namespace VLabPlatform
{
    internal class OfflineInstallCache : OfflineCache<ModuleInstallationData, OfflineInstallCache>
    {
        protected override void Init()
        {
            base.Init();

            Read();
        }

        protected override int GetItemIdx(ModuleInstallationData data)
        {
            if (data == null)
                return -1;
            return _datas.FindIndex(n => n.ModuleData.Id == data.ModuleData.Id);
        }

        protected override bool EstimateData(ModuleInstallationData data)
        {
            return data.ModuleData != null;
        }

        public override ModuleInstallationData GetDataByCode(string code)
        {
            if (string.IsNullOrEmpty(code))
                return null;
            // Returns the first entry whose code is exactly equal, or null when none is; a null or
            // empty code returns null without searching.
            return _datas.Find(item => item.Code == code);
        }
    }
}
