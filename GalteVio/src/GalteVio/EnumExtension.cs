/*
 * Enum helpers that map a member to the text of its DescriptionAttribute and back. The reverse
 * lookup calls GetDescription on each member in turn.
 */
using System;
using System.ComponentModel;

namespace GalteVio
{
    /// <summary>
    /// Enum类型的拓展方法
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// 获取字段描述文本
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // The member is found by reflection as the field whose name equals value.ToString().
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            // A member without a DescriptionAttribute yields null rather than an empty string.
            if (attributes.Length == 0)
                return null;
            return attributes[0].Description;
        }

        /// <summary>
        /// 通过字符描述值获取枚举对象
        /// </summary>
        public static EnumType GetValueByDescription<EnumType>(string description)
        {
            Type type = typeof(EnumType);
            if (!type.IsEnum) throw new ArgumentException("This method is destinated for enum types only.");

            var names = Enum.GetNames(type);
            // Linear scan in declaration order, so when two members share a description the first
            // one declared is returned; a null description matches the first member that has no
            // attribute.
            foreach (var name in names)
            {
                var value = Enum.Parse(type, name);
                if (description == GetDescription((Enum)value))
                    return (EnumType)value;
            }
            throw new ArgumentException("There is no value with this description among specified enum type values.");
        }
    }
}
