/*
 * Plain record of one resource entry whose lowercase public fields the module data adapters read
 * directly, such as name as code and cname as display name.
 */
namespace VLabPlatform
{

    public class OldModuleEquipment
    {
        public string version;
        public string url;
        public string status;
        public string min_player_version;
        public uint crc;
        public string name;
        public string cname;
        public string sub_class;
        public string icon;
        public string type;
        public int id;
        public string terminal;
    }
}
