/*
 * Builds random codes by drawing each character from an alphabet with a cryptographic random
 * generator. The flag overload builds the alphabet from digits, uppercase letters, lowercase
 * letters and the four operator characters, always in that order, and then calls the string
 * overload.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Tallalio.Utils
{
    /// <summary>
    /// 生成随机验证码
    /// </summary>
    public class RandomCodeGenerator
    {
        private const string NumberChars = "0123456789";
        private const string UpperChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string LowerChars = "abcdefghijklmnopqrstuvwxyz";
        private const string OperatorChars = "=+-/";

        public static string Generate(int resultSize, string randomChars)
        {
            // Accepted lengths run from 1 to 32767.
            if (resultSize <= 0 || resultSize > Int16.MaxValue)
            {
                throw new ArgumentException(string.Format("{0}必须在1到{1}之间", nameof(resultSize), Int16.MaxValue));
            }
            if (string.IsNullOrEmpty(randomChars))
            {
                throw new ArgumentNullException(nameof(randomChars));
            }

            StringBuilder result = new StringBuilder();
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < resultSize; i++)
                {
                    random.GetBytes(buffer);
                    // Four random bytes are read as a uint and reduced modulo the alphabet length,
                    // e.g. with the 10 digits, 4000000007 % 10 = 7 picks '7'.
                    int charIndex = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)randomChars.Length);
                    result.Append(randomChars[charIndex]);
                }
            }

            return result.ToString();
        }
        /// <summary>
        /// With the defaults only digits are used, so Generate(6) gives six digits; with every flag
        /// set the alphabet has 10 + 26 + 26 + 4 = 66 characters.
        /// </summary>
        public static string Generate(int resultSize, bool containNumbers = true, bool containUpperChars = false, bool containLowerchars = false, bool containOperators = false)
        {
            // An alphabet with no characters cannot be built, so turning off every set is rejected
            // here before any concatenation.
            if (!containNumbers && !containUpperChars && !containLowerchars && !containOperators)
            {
                throw new ArgumentException("必须选择一种随机字符");
            }

            string randomChars = "";
            if (containNumbers)
            {
                randomChars += NumberChars;
            }
            if (containUpperChars)
            {
                randomChars += UpperChars;
            }
            if (containLowerchars)
            {
                randomChars += LowerChars;
            }
            if (containOperators)
            {
                randomChars += OperatorChars;
            }

            return RandomCodeGenerator.Generate(resultSize, randomChars);
        }
    }
}
