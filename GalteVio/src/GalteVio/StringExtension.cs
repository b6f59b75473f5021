/*
 * Parse wrappers that return null instead of throwing when a string cannot be converted, including
 * a null string.
 */
using System;

namespace GalteVio
{
    /// <summary>
    /// System.String类型的拓展方法
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// 转换类型 ParseToDateTime("2014-10-10").Value.Year
        /// </summary>
        public static DateTime? ParseToDateTime(this string str)
        {
            DateTime date;
            // TryParse reads the text using the current culture's date formats.
            if (DateTime.TryParse(str, out date))
            {
                return date;
            }
            return null;
        }

        /// <summary>
        /// 转换类型 ParseToBool("True").Value
        /// </summary>
        public static bool? ParseToBool(this string str)
        {
            bool boolean;
            // bool.TryParse ignores case and surrounding whitespace, so " false " gives false,
            // while "1" or "yes" give null.
            if (bool.TryParse(str, out boolean))
            {
                return boolean;
            }
            return null;
        }
    }
}
