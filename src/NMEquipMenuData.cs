/*
 * Wraps an equipment menu entry read from JSON behind AbstractEquipmentMenuData.
 * NewModuleEquipmentMenu holds the raw fields. NewModuleEquipmentMenuData forwards its overrides
 * to that record, except EquipName, which first asks Localization for a translation keyed by the
 * module code.
 */
using Newtonsoft.Json;

namespace VLabPlatform
{
    internal class NewModuleEquipmentMenu
    {
        [JsonProperty(PropertyName = "LabObjectType")]
        public int EquipTypeId { get; internal set; }

        [JsonProperty(PropertyName = "ObjName")]
        public string EquipName { get; internal set; }

        [JsonProperty(PropertyName = "CanDelete")]
        public bool CanDelete { get; internal set; }

        /// <summary>
        /// The initializer runs before Newtonsoft.Json fills the object, so JSON without
        /// "CanSwitchIntro" leaves it true.
        /// </summary>
        [JsonProperty(PropertyName = "CanSwitchIntro")]
        public bool CanSwitchIntro { get; internal set; } = true;

        [JsonProperty(PropertyName = "State")]
        public int State { get; internal set; }

        [JsonProperty(PropertyName = "LuaAgent")]
        public string LuaAgent { get; internal set; }

        [JsonProperty(PropertyName = "NumberName")]
        public string NumberName { get; internal set; }
    }

    public class NewModuleEquipmentMenuData : AbstractEquipmentMenuData
    {
        /// <summary>
        /// This is the only member marked for serialization, and the overrides carry [JsonIgnore].
        /// Serialized output therefore holds just this record, and code and context are neither
        /// written nor restored.
        /// </summary>
        [JsonProperty]
        NewModuleEquipmentMenu menu;

        readonly string code;

        IVLabPlatContext context;

        public NewModuleEquipmentMenuData()
        {

        }

        /// <summary>
        /// Supplies the code and context that EquipName needs for its lookup; the parameterless
        /// constructor leaves both null.
        /// </summary>
        internal NewModuleEquipmentMenuData(IVLabPlatContext context, string code,NewModuleEquipmentMenu menu)
        {
            this.code = code;
            this.menu = menu;
            this.context = context;
        }

        [JsonIgnore]
        public override int EquipTypeId
        {
            get
            {
                return this.menu.EquipTypeId;
            }
        }
        [JsonIgnore]
        public override string EquipName
        {
            get
            {
                // A result equal to the key "ObjName" is treated as no translation, and the
                // configured name is returned instead.
                string translateName = Localization.TranslateForEquip(context, this.code, "ObjName");
                if (translateName == "ObjName")
                {
                    return this.menu.EquipName;
                }
                return translateName;
            }
        }
        [JsonIgnore]
        public override bool CanDelete
        {
            get
            {
                return this.menu.CanDelete;
            }
        }
        [JsonIgnore]
        public override bool CanSwitchIntro
        {
            get
            {
                return this.menu.CanSwitchIntro;
            }
        }
        [JsonIgnore]
        public override string LuaAgent
        {
            get
            {
                return this.menu.LuaAgent;
            }
        }
        [JsonIgnore]
        public override string NumberName
        {
            get
            {
                return this.menu.NumberName;
            }
        }
    }
}
