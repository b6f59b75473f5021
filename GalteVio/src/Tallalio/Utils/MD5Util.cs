/*
 * Hashes a string with MD5 after appending the settable GUID string, and renders the 16-byte
 * digest as 32 uppercase hex characters. Verify hashes the candidate again and compares it with
 * the given hash, ignoring case.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Tallalio.Utils
{
    /// <summary>
    /// 提供MD5编码、验证等相关操作
    /// </summary>
    public class MD5Util
    {
        /// <summary>
        /// Changing this value changes every hash produced, so hashes stored under an earlier value
        /// will no longer pass Verify.
        /// </summary>
        public static string GUID { get; set; } = "{6611E0EA-8F06-486F-A712-D529708D603F}";

        public static string ParseToMD5(string input)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                // Encoding.ASCII turns any character outside ASCII into '?' before hashing.
                byte[] data = md5Hash.ComputeHash(Encoding.ASCII.GetBytes(input + GUID));

                StringBuilder sBuilder = new StringBuilder();

                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("X2"));
                }

                return sBuilder.ToString();
            }
        }

        public static bool Verify(string origin, string md5)
        {
            if (origin == null || md5 == null)
            {
                throw new ArgumentNullException("MD5参数不能为空");
            }
            // Both sides are uppercased, so a hash stored in lowercase hex still matches.
            if (ParseToMD5(origin).ToUpper() == md5?.ToUpper())
            {
                return true;
            }
            return false;
        }
    }
}
