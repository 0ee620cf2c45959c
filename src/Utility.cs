/*
 * Converts input text to bytes, expanding tilde escapes made of three decimal digits.
 */
using System;

namespace Dratara.Reference
{
    internal static partial class Utility
    {
        /// <summary>
        /// Each ~ddd with a value from 1 to 127 becomes that byte, and ~999 becomes 0x86. Other
        /// values are dropped but still consume four characters. A tilde with fewer than three
        /// characters after it is copied as is. Example: A~065B gives 65, 65, 66. Escapes that are
        /// not digits make Convert.ToInt32 throw, and the (byte) cast keeps only the low 8 bits of
        /// other characters.
        /// </summary>
        public static byte[]
    processTilde(string rawdata)
        {
            byte[] data1 = new byte[rawdata.Length];
            int m = 0;
            for (int n = 0; n < rawdata.Length; n++)
            {
                if (rawdata[n] == '~')
                {
                    if (n + 3 < rawdata.Length)
                    {
                        int dec = Convert.ToInt32(rawdata.Substring(n + 1, 3), 10);
                        if (dec > 0 && dec <= 127)
                        {
                            data1[m] = (byte)dec; m++;
                        }
                        if (dec == 999)             // non-data flag
                        {
                            data1[m] = (byte)0x86; m++;
                        }
                        n += 3; // tilde + three numbers -> 4 chars
                    }
                    else
                    {
                        data1[m] = (byte)rawdata[n]; m++;
                    }
                }
                else
                {
                    data1[m] = (byte)rawdata[n]; m++;
                }
            }
            // The output is never longer than the input, so data1 is always large enough. This
            // trims it to the m bytes written.
            byte[] r = new byte[m];
            Array.Copy(data1, r, m);
            return r;
        }
    }
}
