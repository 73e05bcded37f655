/*
 * Formats and generates strings for the UI and account handling. It makes color-tagged
 * amount/limit pairs, thousands-grouped numbers, random strings from a pattern or a character set,
 * and uppercase MD5 hex digests. It also compares strings without regard to case. All random
 * output draws from one shared Random instance.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace BRIVETO.Utility
{
    public class StringUtils
    {
        /// <summary>
        /// One shared instance, so calls made close together do not repeat the same seed-based
        /// sequence.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Shows the amount in green when it is within maxAmount and in red once it goes over. A
        /// backslash separates it from the white maxAmount. For example, 5 and 10 become
        /// &lt;color="green"&gt;5\&lt;color="white"&gt;10.
        /// </summary>
        public static string FormatAmount(int amount, int maxAmount)
        {
            string display = string.Empty;

            if (amount <= maxAmount)
            {
                display = "<color=\"green\">" + amount + "\\<color=\"white\">" + maxAmount;
            }
            else
            {
                display = "<color=\"red\">" + amount + "\\<color=\"white\">" + maxAmount;
            }

            return display;
        }

        public static string FormatNumber(int value)
        {
            // Groups digits with the current culture's separator. For example, 1234567 becomes
            // "1,234,567" under a comma-grouping culture.
            string display = string.Format("{0:#,0}", value);
            return display;
        }

        /// <summary>
        /// Each l/L becomes a random lowercase letter, u/U an uppercase letter, and n/N a digit.
        /// Any other character is dropped, not copied. So "uLnn" gives four characters such as
        /// "Qa47", and "u-n" gives only two.
        /// </summary>
        public static string RandomString(string format)
        {
            string display = string.Empty;
            for (int i = 0; i < format.Length; i++)
            {
                char target = format[i];
                switch (target)
                {
                    case 'l':
                    case 'L':
                        display += RandomString(1, "abcdefghijklmnopqrstuvwxyz");
                        break;
                    case 'u':
                    case 'U':
                        display += RandomString(1, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
                        break;
                    case 'n':
                    case 'N':
                        display += RandomString(1, "0123456789");
                        break;
                }
            }
            return display;
        }

        public static string RandomString(int length, string source)
        {
            string randomStr = string.Empty;
            for (int i = 0; i < length; i++)
            {
                // When length is above 0, an empty source throws, because Next(0) returns 0 and
                // source[0] does not exist.
                randomStr += source[random.Next(source.Length)];
            }
            return randomStr;
        }

        public static string CalculateMD5Hash(string input)
        {
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            // ASCII encoding turns each non-ASCII character into "?", so inputs that differ only
            // in such characters hash the same.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // "X2" writes each of the 16 hash bytes as two uppercase hex digits, giving 32
                // characters.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Compare between two words. whether they are equal regardless case sensitive.
        /// This function does not support multi-language.
        /// </summary>
        public static bool Compare_NonSensitive(string s1, string s2)
        {
            // Both values must be non-null. ToLower uses the current culture.
            string s1_lower = s1.ToLower();
            string s2_lower = s2.ToLower();
            return s1_lower == s2_lower;
        }
    }
}
