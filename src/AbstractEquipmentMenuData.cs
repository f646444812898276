/*
 * Read-only menu entry data for one equipment item. It is returned by
 * AbstractEquipmentModuleData.ReadMenuData and cached by ModuleEquipmentData.MenuData.
 */
namespace VLabPlatform
{
    public abstract class AbstractEquipmentMenuData
    {
        public abstract int EquipTypeId { get; }//区分有无数量以及实验中数量添加问题
        public abstract string EquipName { get; }
        public abstract bool CanDelete { get; }// 是否能取消
        public abstract bool CanSwitchIntro { get; }
        public abstract string LuaAgent { get; }// 代理
        public abstract string NumberName { get; }// 特殊命令字符串标识
    }
}
