/*
 * Encodes and decodes the fixed-layout fields of reader frames: hex text, BCD time stamps,
 * zero-padded GBK or ASCII text, and 5-byte card numbers. Text encoders cut or pad the encoded
 * bytes to a field length through Fixed, and the decoders drop the trailing 0x00 padding. Card
 * numbers are left-padded to 10 hex digits and then parsed by HexStringToByte. GBK encoding needs
 * the code-page provider that the static constructor registers.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DravaRo
{
    /// <summary>
    /// 报文字段的编码与解码：16进制文本、BCD时间、GBK与ASCII定长文本、卡号
    /// </summary>
    public static class ByteConverter
    {
        /// <summary>
        /// Runs before any member is first used, so Gbk always finds code page 936; on .NET Core,
        /// GetEncoding(936) throws without this registration.
        /// </summary>
        static ByteConverter()
        {
            // GBK(936)在.NET中需要注册代码页
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private static Encoding Gbk => Encoding.GetEncoding(936);

        /// <summary>
        /// 字节数组转为大写16进制文本，默认以空格分隔
        /// </summary>
        public static string ByteToHexString(byte[] bytes, string separator = " ")
        {
            // {0x0A, 0xFF} gives "0A FF", and an empty array gives "".
            return string.Join(separator, bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// 16进制文本转为字节数组，忽略空白；不是完整的16进制字节时返回null
        /// </summary>
        public static byte[] HexStringToByte(string hex)
        {
            // Null is treated as empty, so null or whitespace-only input gives an empty array, not
            // null.
            hex = Regex.Replace(hex ?? "", @"\s", "");
            // "1A2" (odd length) and "0x1A" (the 'x' is not a hex digit) both return null.
            if (hex.Length % 2 != 0 || !Regex.IsMatch(hex, "^[0-9A-Fa-f]*$")) return null;
            return Convert.FromHexString(hex);
        }

        /// <summary>
        /// BCD时间 yy MM dd HH mm ss
        /// </summary>
        public static DateTime GetTimeOfSecond(byte[] bytes)
        {
            // The year byte is offset from 2000, so 0x26 gives 2026. Nibbles above 9 are not
            // checked, and a month or day out of range makes the DateTime constructor throw. At
            // least 6 bytes are read.
            return new DateTime(2000 + FromBcd(bytes[0]), FromBcd(bytes[1]), FromBcd(bytes[2]), FromBcd(bytes[3]), FromBcd(bytes[4]), FromBcd(bytes[5]));
        }

        /// <summary>
        /// BCD时间 yy MM dd HH mm
        /// </summary>
        public static DateTime GetTimeOfMinute(byte[] bytes)
        {
            return new DateTime(2000 + FromBcd(bytes[0]), FromBcd(bytes[1]), FromBcd(bytes[2]), FromBcd(bytes[3]), FromBcd(bytes[4]), 0);
        }

        /// <summary>
        /// 时间转为6字节BCD yy MM dd HH mm ss
        /// </summary>
        public static byte[] GetTimeOfSecond(DateTime time)
        {
            // Each value goes to two BCD digits: 45 gives 4<<4 | 5 = 0x45. The year keeps only its
            // last two digits, so 2126 and 2026 encode alike.
            return new[] { time.Year % 100, time.Month, time.Day, time.Hour, time.Minute, time.Second }.Select(v => (byte)(v / 10 << 4 | v % 10)).ToArray();
        }

        private static int FromBcd(byte b)
        {
            // 0x59 gives 5*10 + 9 = 59.
            return (b >> 4) * 10 + (b & 0x0f);
        }

        /// <summary>
        /// GBK编码的定长字段，不足补0x00，过长截断
        /// </summary>
        public static byte[] GbkToBytes(string text, int length)
        {
            return Fixed(Gbk.GetBytes(text), length);
        }

        /// <summary>
        /// GBK字段解码，去掉末尾的0x00
        /// </summary>
        public static string ByteToGbk(byte[] bytes)
        {
            // Only trailing zeros are removed; a 0x00 inside the field stays in the string.
            return Gbk.GetString(bytes).TrimEnd('\0');
        }

        /// <summary>
        /// ASCII编码的定长字段，不足补0x00，过长截断
        /// </summary>
        public static byte[] ToASCIIBytes(string text, int length)
        {
            return Fixed(Encoding.ASCII.GetBytes(text), length);
        }

        /// <summary>
        /// ASCII字段解码，去掉末尾的0x00
        /// </summary>
        public static string ToASCIIString(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes).TrimEnd('\0');
        }

        /// <summary>
        /// 16进制卡号转为5字节，左补0到10位
        /// </summary>
        public static byte[] GetCardBytes(string card)
        {
            // "12AB" pads to "00000012AB", which gives 00 00 00 12 AB. Longer input is not cut, so
            // 12 digits give 6 bytes, and non-hex input gives null.
            return HexStringToByte(card.PadLeft(10, '0'));
        }

        /// <summary>
        /// 人员姓名，GBK编码10字节
        /// </summary>
        public static byte[] GetNameBytes(string name)
        {
            // Most Chinese characters take two bytes in GBK, so about five fit in the field.
            return GbkToBytes(name, 10);
        }

        /// <summary>
        /// 地点名称，GBK编码32字节
        /// </summary>
        public static byte[] GetPlaceBytes(string name)
        {
            return GbkToBytes(name, 32);
        }

        private static byte[] Fixed(byte[] bytes, int length)
        {
            byte[] result = new byte[length];
            // Bytes past the copied part stay 0x00 from the new array; that is the padding the
            // decoders trim.
            Array.Copy(bytes, result, Math.Min(bytes.Length, length));
            return result;
        }
    }
}
