/*
 * Builds EAN-8, EAN-13, ISBN and UPC symbols. Each method turns DataToEncode into a full digit
 * string, appending the mod 10 check digit when exactly one digit is missing. A ZXing writer then
 * gives the module pattern, and Utility.DrawEAN is told which module ranges hold the digits
 * printed under the bars.
 */
using System;
using System.Drawing;
using ZXing.OneD;

namespace Dratara.Reference
{
    /// <summary>
    /// EAN-8, EAN-13, ISBN-10 and ISBN-13 (as EAN-13), with the EAN-2 or EAN-5 add-on.
    /// </summary>
    internal class CodeEAN
    {
        public Bitmap CodeEAN_createCode(float resolution, int code)
        {
            string data = Utility.DataToEncode, above = null;
            if (code == Utility.CODE_ISBN10 || code == Utility.CODE_ISBN13)
            {
                above = "ISBN " + data;
                data = data.Replace("-", "");
                // An ISBN-10 drops its own check digit and takes the 978 prefix, so 0306406152
                // becomes 978030640615; the EAN check digit is appended below.
                if (code == Utility.CODE_ISBN10 && data.Length == 10)
                    data = "978" + data.Substring(0, 9);
                else if (code == Utility.CODE_ISBN10 || data.Length != 13 || !(data.StartsWith("978") || data.StartsWith("979")))
                    throw new ArgumentException("An ISBN-10 has 10 characters, an ISBN-13 13 digits starting 978 or 979.");
            }
            bool ean8 = code == Utility.CODE_EAN8;
            if (data.Length == (ean8 ? 7 : 12)) data = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(data);
            bool[] m = ean8 ? new EAN8Writer().encode(data) : new EAN13Writer().encode(data);
            string chevron = Utility.Chevron ? ">" : "";
            if (ean8) return Utility.DrawEAN(resolution, m, Utility.Chevron ? "<" : "", data, chevron, 3, 4, 36, 4, null);
            // EAN-13 prints its first digit left of the symbol, and its two six-digit groups start
            // at modules 3 and 50.
            return Utility.DrawEAN(resolution, m, data.Substring(0, 1), data.Substring(1), chevron, 3, 6, 50, 6, above);
        }
    }

    /// <summary>
    /// UPC-A, and UPC-E with number system 0 or 1.
    /// </summary>
    internal class CodeUPC
    {
        public Bitmap CodeUPC_createCode(float resolution)
        {
            string data = Utility.DataToEncode;
            if (Utility.CurrentCode == Utility.CODE_UPCA)
            {
                if (data.Length == 11) data = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(data);
                // UPC-A is an EAN-13 with a leading 0, so the groups drawn as digits start at
                // modules 10 and 50. The bars of the first and last digits keep guard height.
                bool[] a = new EAN13Writer().encode("0" + data);
                return Utility.DrawEAN(resolution, a, data.Substring(0, 1), data.Substring(1, 10), data.Substring(11), 10, 5, 50, 5, null);
            }
            if (data.Length == 6) data = "0" + data;
            // Expands to UPC-A with a placeholder check digit of 0, then takes the check digit
            // computed over its first 11 digits.
            if (data.Length == 7) data += OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(UPCEReader.convertUPCEtoUPCA(data + "0").Substring(0, 11)).Substring(11);
            bool[] e = new UPCEWriter().encode(data);
            // With right set to the pattern's length, every module after the six digits is drawn
            // as the guard.
            return Utility.DrawEAN(resolution, e, data.Substring(0, 1), data.Substring(1, 6), data.Substring(7), 3, 6, e.Length, 0, null);
        }
    }
}
