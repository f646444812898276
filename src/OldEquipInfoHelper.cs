/*
 * Loads a JSON array of id and code pairs from a file into an in-memory table, then answers code
 * lookups by numeric or string id through one shared instance. Initialize must run before lookups
 * find anything; until then, and for any unknown id, GetEquipCode returns an empty string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class OldEquipInfo
    {
        public string code;
        public int id;
    }

    internal sealed class OldEquipInfoHelper
    {
        public static OldEquipInfoHelper Instance { get; } = new OldEquipInfoHelper();
        /// <summary>
        /// Keys are the decimal text of each id, so the int overload of GetEquipCode converts with
        /// ToString to reach the same entries.
        /// </summary>
        private Dictionary<string, string> equipRecords = new Dictionary<string, string>();

        private OldEquipInfoHelper()
        {
            
        }

        public bool Initialize(string oldEquipCfgPath)
        {
            if (!System.IO.File.Exists(oldEquipCfgPath))
            {
                LogUtility.LogError("Can not find the record file for old equip in the path: {0}", oldEquipCfgPath);
                return false;
            }

            OldEquipInfo[] olds = JsonConvert.DeserializeObject<OldEquipInfo[]>(FileReader.ReadStringFromFile(oldEquipCfgPath));
            if (olds != null)
            {
                foreach (var item in olds)
                {
                    // The first record for an id wins; a later duplicate id is skipped instead of
                    // making Add throw.
                    if (!equipRecords.ContainsKey(item.id.ToString()))
                    {
                        equipRecords.Add(item.id.ToString(), item.code);
                    }
                }
            }

            return true;
        }

        public string GetEquipCode(string id)
        {
            if (equipRecords.ContainsKey(id))
            {
                return equipRecords[id];
            }
            return string.Empty;
        }

        public string GetEquipCode(int id)
        {
            return GetEquipCode(id.ToString());
        }
    }
}
