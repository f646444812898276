using System;

namespace VLabPlatform
{
    /// <summary>
    /// 用于切换不同显示规则 主要用于药剂菜单项显示
    /// </summary>
    public static class DrugProportionTypeHelper
    {
        /// <summary>
        /// 脚本调用次接口将 Lua 类型 string 转换为 C# enum
        /// </summary>
        /// <param name="proportionTypeStr"></param>
        /// <returns></returns>
        public static DrugProportionType ToEnum(string proportionTypeStr)
        {
            // Null or empty text maps to Unknown. Any other name must match an enum member
            // exactly, with case sensitivity, or Enum.Parse throws ArgumentException.
            if (string.IsNullOrEmpty(proportionTypeStr))
                return DrugProportionType.Unknown;
            else
                return (DrugProportionType)Enum.Parse(typeof(DrugProportionType), proportionTypeStr);
        }
    }
}
