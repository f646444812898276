/*
 * Holds the fields of an old .ndlab JSON meta file and converts it into the list-record shape, so
 * both sources can share one equipment wrapper.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public class OldModuleEquipmentMeta
    {
        public int ID;
        public string LabObjVersion;
        public string Name;
        public string LabObjName;
        public uint Classificate;
        public string MiniLabPlayerVersion;
        public uint CRC;
        public string LuaAgent;
        public string NumberName;
        public string Standalone;
        public string Introduct;
        public string Category;
        public bool IsDrug;
        public string DrugData;
        public bool IsSlave;
        public string Slaves;
        public bool IsHidden;
        public List<OldSubEquipData> CombinationList;

        /// <summary>
        /// Being internal, this field is not filled by Json.NET from the file; it is set at runtime
        /// through OldModuleEquipmentMetaData.IsIntact.
        /// </summary>
        internal bool IsIntact;

        public OldModuleEquipment ParseToModuleData()
        {
            // Fields the meta lacks get fixed values: an empty url, icon, type and sub_class, and
            // an ONLINE status. The empty type means IsClassificate matches only an empty
            // category.
            OldModuleEquipment equipData = new OldModuleEquipment() {
                version = this.LabObjVersion,
                url = string.Empty,
                status = "ONLINE",
                min_player_version = this.MiniLabPlayerVersion,
                crc = this.CRC,
                name = this.Name,
                cname = this.LabObjName,
                sub_class = string.Empty,
                icon = string.Empty,
                type = string.Empty,
                id = this.ID,
                terminal = this.Standalone,
            };
            return equipData;
        }
    }

    public class OldSubEquipData
    {
        public string labObjType;
        public string classAndABName;
        public string ObjName;
    }
}
