/*
 * Extension helpers that derive calendar boundaries from a DateTime (first and last day of its
 * month, start and end of its day), name its weekday in Chinese, and turn a millisecond Unix
 * timestamp into local time. LastDayOfMonth builds on DaysInMonth.
 */
using System;
using System.Globalization;

namespace GalteVio
{
    /// <summary>
    /// System.DateTime类型的拓展方法
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// 获取一个月的第一天
        /// </summary>
        public static DateTime FirstDayOfMonth(this DateTime value)
        {
            return new DateTime(value.Year, value.Month, 1);
        }

        /// <summary>
        /// 获取一个月的最后一天
        /// </summary>
        public static DateTime LastDayOfMonth(this DateTime value)
        {
            return new DateTime(value.Year, value.Month, value.DaysInMonth());
        }

        /// <summary>
        /// 获取当前月的天数
        /// </summary>
        public static int DaysInMonth(this DateTime value)
        {
            return DateTime.DaysInMonth(value.Year, value.Month);
        }

        /// <summary>
        /// 获取日期的起始时间
        /// </summary>
        public static DateTime BeginOfDay(this DateTime value)
        {
            // Subtracting TimeOfDay keeps the date and Kind and zeroes the clock, e.g. 2014-10-10
            // 15:30 becomes 2014-10-10 00:00.
            return value.Subtract(value.TimeOfDay);
        }

        /// <summary>
        /// 获取日期的结束时间
        /// </summary>
        public static DateTime EndOfDay(this DateTime value)
        {
            // Midnight of the next day minus one second gives 23:59:59 of the same day, e.g.
            // 2014-10-10 15:30 becomes 2014-10-10 23:59:59.
            return value.Subtract(value.TimeOfDay).AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// 从日期获取中文的星期几
        /// </summary>
        public static string GetDayName(this DateTime dateTime)
        {
            return new CultureInfo("zh-CN").DateTimeFormat.GetDayName(dateTime.DayOfWeek);
        }

        /// <summary>
        /// 将多种类型的Unix时间戳转换为DateTime类型
        /// </summary>
        public static DateTime ParseFromTimestamp(dynamic timestamp)
        {
            // The input counts milliseconds from the UTC epoch, e.g. 86400000 gives 1970-01-02
            // 00:00 UTC, which is then shifted to the machine's local zone.
            DateTime converted = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            converted = converted.AddMilliseconds(timestamp);
            return converted.ToLocalTime();
        }
    }
}
