/*
 * Exposes a deserialized menu record through the platform's menu data type, and each overridden
 * property returns the matching value from the record.
 */
namespace VLabPlatform
{
    public class OldModuleEquipmentMenuData : AbstractEquipmentMenuData
    {
        /// <summary>
        /// Every getter dereferences this record, so the constructor needs a non-null menu;
        /// ReadMenuData constructs this type only after a null check.
        /// </summary>
        private OldModuleEquipmentMenu menu;
        private readonly string code;
        internal OldModuleEquipmentMenuData(string code, OldModuleEquipmentMenu menu)
        {
            this.code = code;
            this.menu = menu;
        }

        /// <summary>
        /// The overrides carry JsonIgnore, so serializing this object does not emit the forwarded
        /// values.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override int EquipTypeId
        {
            get { return menu.EquipTypeId; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public override string EquipName
        {
            get { return menu.EquipName; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public override bool CanDelete
        {
            get
            {
                return menu.CanDelete;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public override bool CanSwitchIntro
        {
            get
            {
                return menu.CanSwitchIntro;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public override string LuaAgent
        {
            get {  return menu.LuaAgent; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public override string NumberName
        {
            get { return menu.NumberName; }
        }
    }
}
