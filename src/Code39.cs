using System;
using System.Collections.Generic;
using System.Drawing;
using ZXing.OneD;

namespace Dratara.Reference
{
    /// <summary>
    /// Code 39 with its optional mod 43 check character, PZN (a Code 39 of "-" and the digits with
    /// their mod 11 check digit) and the Laetus pharmacode.
    /// </summary>
    internal class Code39
    {
        // The characters of Code 39 in the order of their check values.
        const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        public Bitmap Code39_createCode(float resolution)
        {
            return Draw(resolution, Utility.DataToEncode, Utility.Checksum, null);
        }

        public Bitmap CodePZN_createCode(float resolution)
        {
            string d = Utility.DataToEncode;
            if ((d.Length != 6 && d.Length != 7) || d.Trim("0123456789".ToCharArray()).Length > 0)
                throw new ArgumentException("A PZN has 6 or 7 digits.");
            // Weights 2 to 7 for PZN-7, 1 to 7 for PZN-8.
            int sum = 0;
            for (int i = 0; i < d.Length; i++) sum += (d[i] - '0') * (i + 8 - d.Length);
            if (sum % 11 == 10) throw new ArgumentException("This PZN has no check digit (remainder 10).");
            d += sum % 11;
            return Draw(resolution, "-" + d, false, "PZN - " + d);
        }

        public Bitmap CodeLaetus_createCode(float resolution)
        {
            int n;
            if (!int.TryParse(Utility.DataToEncode, out n) || n < 3 || n > 131070)
                throw new ArgumentException("Laetus takes a whole number from 3 to 131070.");
            // From the right: an even n gives a wide bar, an odd one a narrow bar.
            List<float> w = new List<float>();
            for (; n > 0; n = (n - 2 + n % 2) / 2)
            {
                if (w.Count > 0) w.Insert(0, (1 + Utility.Ratio) / 2);
                w.Insert(0, n % 2 == 0 ? Utility.Ratio : 1);
            }
            return Utility.DrawLinear(resolution, w, Utility.DataToEncode, 0);
        }

        Bitmap Draw(float resolution, string data, bool check, string text)
        {
            int sum = 0;
            foreach (char c in data)
            {
                if (Chars.IndexOf(c) < 0) throw new ArgumentException("Code 39 cannot encode '" + c + "'.");
                sum += Chars.IndexOf(c);
            }
            if (check) data += Chars[sum % 43];
            return Utility.DrawLinear(resolution, Utility.Runs(new Code39Writer().encode(data), Utility.Ratio), text ?? data, 0);
        }
    }

    /// <summary>
    /// 2/5 interleaved, with the optional mod 10 check digit, and ITF-14 in its bearer frame.
    /// </summary>
    internal class Code25IL
    {
        public Bitmap Code25IL_createCode(float resolution)
        {
            string d = Utility.DataToEncode;
            if (Utility.Checksum) d = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(d);
            if (d.Length % 2 == 1) d = "0" + d;
            return Utility.DrawLinear(resolution, Utility.Runs(new ITFWriter().encode(d), Utility.Ratio), d, 0);
        }

        public Bitmap CodeITF14_createCode(float resolution)
        {
            string d = Utility.DataToEncode;
            if (d.Length == 13) d = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(d);
            else if (d.Length != 14 || OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(d.Substring(0, 13)) != d)
                throw new ArgumentException("An ITF-14 has 13 digits, or 14 with a valid check digit.");
            return Utility.DrawLinear(resolution, Utility.Runs(new ITFWriter().encode(d), Utility.Ratio), d, 5 * Utility.ModuleWidth);
        }
    }

    /// <summary>
    /// 2/5 industrial: each digit in five bars, two of them wide, with narrow spaces.
    /// </summary>
    internal class Code25IND
    {
        public Bitmap Code25IND_createCode(float resolution)
        {
            string d = Utility.DataToEncode;
            if (d.Length == 0 || d.Trim("0123456789".ToCharArray()).Length > 0)
                throw new ArgumentException("2/5 industrial takes digits only.");
            if (Utility.Checksum) d = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(d);
            // Wide (1) and narrow bars of the digits 0 to 9, between the start (wide, wide, narrow)
            // and the stop (wide, narrow, wide).
            const string digits = "00110100010100111000001011010001100000111001001010";
            string bars = "110";
            foreach (char c in d) bars += digits.Substring(5 * (c - '0'), 5);
            List<float> w = new List<float>();
            foreach (char c in bars + "101") w.AddRange(new[] { c == '1' ? Utility.Ratio : 1, 1 });
            return Utility.DrawLinear(resolution, w, d, 0);
        }
    }

    /// <summary>
    /// Codabar: 0-9 and - $ : / . + between the start and stop characters A to D.
    /// </summary>
    internal class Codabar
    {
        public Bitmap Codabar_createCode(float resolution)
        {
            string d = Utility.DataToEncode;
            if (d.Length == 0 || "ABCD".IndexOf(d[0]) < 0) d = "A" + d + "A";
            if (d.Length < 3 || "ABCD".IndexOf(d[d.Length - 1]) < 0 || d.Substring(1, d.Length - 2).Trim("0123456789-$:/.+".ToCharArray()).Length > 0)
                throw new ArgumentException("Codabar takes 0-9 and - $ : / . + between start and stop characters A to D.");
            return Utility.DrawLinear(resolution, Utility.Runs(new CodaBarWriter().encode(d), Utility.Ratio), d, 0);
        }
    }
}
