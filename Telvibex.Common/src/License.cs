using System;

namespace Telvibex.Common
{
    /// <summary>
    /// Basis-Klasse für Lizenz-Überprüfung.
    /// </summary>
    public abstract class License
    {
        /// <summary>
        /// Gets a new serial number of four parts as string.
        /// </summary>
        /// <param name="countPerPart">The count per part.</param>
        /// <returns>string</returns>
        public static string Get4PartSerialNumber(int countPerPart = 4)
        {
            int len = countPerPart * 4;
            Guid guid = Guid.NewGuid();
            char[] charArray = guid.ToString("N").Substring(0, len).ToUpper().ToCharArray();
            string result = string.Empty;

            for (int i = 0; i < len; i++)
            {
                int j;
                for (j = i; j < countPerPart + i; j++)
                {
                    result += charArray[j];
                }

                if (j == len)
                {
                    break;
                }

                i = j - 1;
                result += "-";
            }

            return result;
        }
    }
}
