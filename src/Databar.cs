using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZXing.OneD;

namespace Dratara.Reference
{
    /// <summary>
    /// GS1 DataBar after ISO/IEC 24724: omnidirectional, truncated, stacked and stacked omni share
    /// one encoder, Limited has its own characters, Expanded and Expanded stacked share another.
    /// </summary>
    internal class Databar
    {
        // Groups of character values, each {first value, odd modules, even modules, widest odd,
        // widest even, T}: the odd widths encode (value - first) / T and the even ones the rest,
        // except in inner characters, whose even widths take the quotient.
        static readonly int[] Outer = { 0, 12, 4, 8, 1, 1, 161, 10, 6, 6, 3, 10, 961, 8, 8, 4, 5, 34, 2015, 6, 10, 3, 6, 70, 2715, 4, 12, 1, 8, 126 };
        static readonly int[] Inner = { 0, 5, 10, 2, 7, 4, 336, 7, 8, 4, 5, 20, 1036, 9, 6, 6, 3, 48, 1516, 11, 4, 8, 1, 81 };
        static readonly int[] Limited = { 0, 17, 9, 6, 3, 28, 183064, 13, 13, 5, 4, 728, 820064, 9, 17, 3, 6, 6454, 1000776, 15, 11, 5, 4, 203, 1491021, 11, 15, 4, 5, 2408, 1979845, 19, 7, 8, 1, 1, 1996939, 7, 19, 1, 8, 16632 };
        static readonly int[] Expanded = { 0, 12, 5, 7, 2, 4, 348, 10, 7, 5, 4, 20, 1388, 8, 9, 4, 5, 52, 2948, 6, 11, 3, 6, 104, 3988, 4, 13, 1, 8, 204 };
        // The nine finder patterns of DataBar and the six (A to F) of Expanded, five elements each.
        const string Finders = "382113551133711319112741125611238111571113911";
        const string ExpandedFinders = "184113641134611328112651122911";
        // The finder sequences of Expanded by the number of pairs, A to F as 0 to 5.
        static readonly string[] Sequences = { "0", "00", "011", "0213", "04132", "041335", "0413455", "00112233", "001122344", "0011223455", "00112334455" };
        // The 89 check characters of Limited, 14 elements each.
        const string LimitedChecks =
            "111111111133111111111112321111111111133111111111121132111111111212311111111113113111111112111132111111121112311111111212113111" +
            "111113111131111112111111321111121111123111111211121131111112121111311111131111113111121111111132111211111112311112111112113111" +
            "121112111131111212111111311113111111113111111111112123111111111122221111111111232111111111122122111111111222211111111113212111" +
            "111112112122111111121122211111111212212111111113112121111112111121221111121111222111111211122121111112121121211111131111212111" +
            "121111112122111211111122211112111112212111121112112121111212111121211113111111212111111111113113111111111132121111111112311211" +
            "111211113112111211111131121111111121112311111111211222111111112113211111111122112211111211211122111112112112211111121122112111" +
            "111212211121111113112111211112111121112211121111211221111212112111211111112111112311111121111222111111211113211111112112112211" +
            "111121121221111111221111221112112111112211121121111221111211211211211112112211112111121221111121111311211111211111211111112311" +
            "112111111222111121111113211111211112112211112111121221111121111311211111211211112211112112111221111122111111221121111111122211" +
            "2111111113211121111112112211211111121221112111111311211121111211122111211112121121112112111112211121111111221211";
        const string Digits = "0123456789";

        public Bitmap RSS14_createCode(float resolution)
        {
            return Draw(resolution, new List<bool[]> { Modules(RSS14(), false) }, new[] { Utility.ModuleHeight }, "(01)" + Gtin());
        }

        public Bitmap RSS14ST_createCode(float resolution)
        {
            List<int> e = RSS14();
            bool[] top = Modules(e.Take(23).Concat(new[] { 1, 1 }), false), bottom = Modules(new[] { 1, 1 }.Concat(e.Skip(23)), true);
            // Dark where both rows are light, alternating where they differ.
            bool[] separator = new bool[50];
            for (int i = 4; i < 46; i++) separator[i] = top[i] == bottom[i] ? !top[i] : !separator[i - 1];
            float h = Utility.ModuleHeight / 13;
            return Draw(resolution, new List<bool[]> { top, separator, bottom }, new[] { 5 * h, h, 7 * h }, "(01)" + Gtin());
        }

        public Bitmap RSS14STO_createCode(float resolution)
        {
            List<int> e = RSS14();
            bool[] top = Modules(e.Take(23).Concat(new[] { 1, 1 }), false), bottom = Modules(new[] { 1, 1 }.Concat(e.Skip(23)), true);
            float h = Utility.ModuleHeight, x = Utility.ModuleWidth;
            return Draw(resolution, new List<bool[]> { top, Separator(top, 4, false, 18), Middle(50), Separator(bottom, 4, false, 17), bottom }, new[] { h, x, x, x, h }, "(01)" + Gtin());
        }

        public Bitmap RSSLim_createCode(float resolution)
        {
            long v = long.Parse(Gtin().Substring(0, 13));
            if (v >= 2000000000000) throw new ArgumentException("GS1 DataBar Limited takes a GTIN-14 that starts with 0 or 1.");
            int[][] c = { Char((int)(v / 2013571), Limited, 7, false, true), Char((int)(v % 2013571), Limited, 7, false, true) };
            int sum = 0;
            for (int j = 0; j < 28; j++) sum += c[j / 14][j % 14] * Power(j, 89);
            List<int> e = new List<int> { 1, 1 };
            e.AddRange(c[0]);
            e.AddRange(LimitedChecks.Substring(14 * (sum % 89), 14).Select(d => d - '0'));
            e.AddRange(c[1]);
            e.AddRange(new[] { 1, 1 });
            return Draw(resolution, new List<bool[]> { Modules(e, false) }, new[] { Utility.ModuleHeight }, "(01)" + Gtin());
        }

        public Bitmap RSSEX_createCode(float resolution)
        {
            List<int[]> chars = ExpandedChars(0);
            List<int> e = new List<int> { 1, 1 };
            for (int p = 0; p < (chars.Count + 1) / 2; p++) e.AddRange(Pair(chars, p, false));
            e.AddRange(new[] { 1, 1 });
            return Draw(resolution, new List<bool[]> { Modules(e, false) }, new[] { Utility.ModuleHeight }, Utility.DataToEncode);
        }

        public Bitmap RSSEXST_createCode(float resolution)
        {
            List<int[]> chars = ExpandedChars(Utility.SymbolsPerRow);
            int perRow = Utility.SymbolsPerRow / 2, pairs = (chars.Count + 1) / 2, rows = (pairs + perRow - 1) / perRow;
            List<bool[]> r = new List<bool[]>();
            List<float> h = new List<float>();
            for (int i = 0; i < rows; i++)
            {
                // Even rows read right to left when a row holds an even number of pairs, but not a
                // last row short by an odd number of pairs, which starts one module further right.
                int first = i * perRow, n = Math.Min(perRow, pairs - first);
                bool rtl = i % 2 == 1 && perRow % 2 == 0 && (perRow - n) % 2 == 0, shifted = i % 2 == 1 && perRow % 2 == 0 && !rtl;
                List<int> e = new List<int> { shifted ? 2 : 1, 1 }, starts = new List<int>();
                for (int j = 0; j < n; j++)
                {
                    int p = rtl ? first + n - 1 - j : first + j, at = e.Sum();
                    starts.Add(at + (!rtl || 2 * p + 1 < chars.Count ? 17 : 0));
                    e.AddRange(Pair(chars, p, rtl));
                }
                e.AddRange(new[] { 1, 1 });
                bool[] row = Modules(e, !shifted && (rtl ? first + n - 1 : first) % 2 == 1);
                if (i > 0)
                {
                    r.Add(Middle(4 + 49 * perRow));
                    r.Add(Separator(row, 4 + (shifted ? 1 : 0), rtl, starts.ToArray()));
                    h.AddRange(new[] { Utility.ModuleWidth, Utility.ModuleWidth });
                }
                r.Add(row);
                h.Add(Utility.ModuleHeight);
                if (i < rows - 1)
                {
                    r.Add(Separator(row, 4, rtl, starts.ToArray()));
                    h.Add(Utility.ModuleWidth);
                }
            }
            return Draw(resolution, r, h.ToArray(), Utility.DataToEncode);
        }

        // The 46 elements of a DataBar row, light first: guard, outer and inner character, finder,
        // finder, inner and outer character, guard; the right half reversed.
        static List<int> RSS14()
        {
            long v = long.Parse(Gtin().Substring(0, 13));
            int left = (int)(v / 4537077), right = (int)(v % 4537077);
            int[][] c = { Char(left / 1597, Outer, 4, false, true), Char(left % 1597, Inner, 4, true, false), Char(right / 1597, Outer, 4, false, true), Char(right % 1597, Inner, 4, true, false) };
            int sum = 0;
            for (int j = 0; j < 32; j++) sum += c[j / 8][j % 8] * Power(j, 79);
            sum %= 79;
            if (sum >= 8) sum++;
            if (sum >= 72) sum++;
            List<int> e = new List<int> { 1, 1 };
            e.AddRange(c[0]);
            e.AddRange(Finders.Substring(5 * (sum / 9), 5).Select(d => d - '0'));
            e.AddRange(c[1].Reverse());
            e.AddRange(c[3]);
            e.AddRange(Finders.Substring(5 * (sum % 9), 5).Select(d => d - '0').Reverse());
            e.AddRange(c[2].Reverse());
            e.AddRange(new[] { 1, 1 });
            return e;
        }

        // The GTIN of DataToEncode, 13 digits or 14 with their check digit, "(01)" allowed before it.
        static string Gtin()
        {
            string d = Utility.DataToEncode.Replace("(01)", "");
            if (d.Length == 13 && d.Trim(Digits.ToCharArray()).Length == 0) d = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(d);
            if (d.Length != 14 || d.Trim(Digits.ToCharArray()).Length > 0 || OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(d.Substring(0, 13)) != d)
                throw new ArgumentException("GS1 DataBar takes a GTIN of 13 digits, or 14 with a valid check digit.");
            return d;
        }

        // The symbol characters of Expanded, the check character first, from the bits of the data;
        // perRow is the number of characters in a row of a stack, 0 for one row.
        static List<int[]> ExpandedChars(int perRow)
        {
            string s = Utility.DataToEncode, data = Utility.Gs1Data(s, "\u001d"), bits = "000xx";
            if (s.StartsWith("(01)"))
            {
                string gtin = data.Substring(2, 14);
                if (gtin.Trim(Digits.ToCharArray()).Length > 0 || OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(gtin.Substring(0, 13)) != gtin)
                    throw new ArgumentException("The GTIN has a wrong check digit.");
                bits = "01xx" + Bin(gtin[0] - '0', 4);
                for (int i = 1; i < 13; i += 3) bits += Bin(int.Parse(gtin.Substring(i, 3)), 10);
                data = data.Substring(16);
            }
            // The general-purpose field: numeric pairs (FNC1 is 10), alphanumeric and ISO 646 modes.
            int mode = 0;
            for (int i = 0; i < data.Length;)
            {
                int run = 0;
                while (i + run < data.Length && (char.IsDigit(data[i + run]) || data[i + run] == '\u001d')) run++;
                if (mode == 0 && run >= 2 && !(data[i] == '\u001d' && data[i + 1] == '\u001d'))
                {
                    bits += Bin(11 * Num(data[i]) + Num(data[i + 1]) + 8, 7);
                    i += 2;
                }
                else if (mode == 0 && run == 1 && i == data.Length - 1)
                {
                    // A last digit takes 4 bits when they fill the last character, else it pairs with FNC1.
                    int left = (12 - (bits.Length + 4) % 12) % 12;
                    bits += left < 3 && bits.Length + 4 >= 36 ? Bin(data[i] - '0' + 1, 4) : Bin(11 * (data[i] - '0') + 18, 7);
                    i++;
                }
                else if (mode == 0) { bits += "0000"; mode = 1; }
                else if (run >= 6 || (run >= 4 && i + run == data.Length)) { bits += "000"; mode = 0; }
                else
                {
                    char c = data[i++];
                    int a = "*,-./".IndexOf(c);
                    if (mode == 1 && !(char.IsDigit(c) || c == '\u001d' || (c >= 'A' && c <= 'Z') || a >= 0)) { bits += "00100"; mode = 2; i--; }
                    else if (char.IsDigit(c)) bits += Bin(c - '0' + 5, 5);
                    else if (c == '\u001d') bits += "01111";
                    else if (c >= 'A' && c <= 'Z') bits += Bin(c - 'A' + (mode == 1 ? 32 : 64), mode == 1 ? 6 : 7);
                    else if (mode == 1) bits += Bin(a + 58, 6);
                    else if (c >= 'a' && c <= 'z') bits += Bin(c - 'a' + 90, 7);
                    else if ("!\"%&'()*+,-./:;<=>?_ ".IndexOf(c) >= 0) bits += Bin("!\"%&'()*+,-./:;<=>?_ ".IndexOf(c) + 232, 8);
                    else throw new ArgumentException("GS1 DataBar Expanded cannot encode '" + c + "'.");
                }
            }
            // At least four symbol characters, and not one alone in the last row of a stack.
            int pad = Math.Max(36 - bits.Length, (12 - bits.Length % 12) % 12);
            if (perRow > 0 && ((bits.Length + pad) / 12 + 1) % perRow == 1) pad += 12;
            string padding = mode == 0 ? "0000" : "";
            while (padding.Length < pad) padding += "00100";
            bits += padding.Substring(0, pad);
            int n = bits.Length / 12 + 1, at = bits.IndexOf('x');
            if (n > 22) throw new ArgumentException("The data is too long for GS1 DataBar Expanded.");
            bits = bits.Substring(0, at) + (n % 2) + (n > 14 ? 1 : 0) + bits.Substring(at + 2);
            List<int[]> chars = new List<int[]> { null };
            int sum = 0;
            for (int i = 0; i < bits.Length; i += 12)
            {
                int[] c = Char(Convert.ToInt32(bits.Substring(i, 12), 2), Expanded, 4, false, false);
                // The weights follow the finder beside the character and its side of it.
                int k = chars.Count, row = 4 * (Sequences[(n + 1) / 2 - 1][k / 2] - '0') + (k / 2 % 2) * 2 + k % 2 - 1;
                for (int j = 0; j < 8; j++) sum += c[j] * Power(8 * row + j, 211);
                chars.Add(c);
            }
            chars[0] = Char(211 * (n - 4) + sum % 211, Expanded, 4, false, false);
            return chars;
        }

        // Pair p of Expanded: left character, finder (reversed in odd pairs), right character
        // reversed; all mirrored when rtl.
        static List<int> Pair(List<int[]> chars, int p, bool rtl)
        {
            List<int> e = new List<int>(chars[2 * p]);
            IEnumerable<int> finder = ExpandedFinders.Substring(5 * (Sequences[(chars.Count + 1) / 2 - 1][p] - '0'), 5).Select(d => d - '0');
            e.AddRange(p % 2 == 1 ? finder.Reverse() : finder);
            if (2 * p + 1 < chars.Count) e.AddRange(chars[2 * p + 1].Reverse());
            if (rtl) e.Reverse();
            return e;
        }

        // The element widths of a character of value v, odd and even elements alternating.
        static int[] Char(int v, int[] groups, int elements, bool inner, bool oddNoNarrow)
        {
            int g = 0;
            while (g + 6 < groups.Length && v >= groups[g + 6]) g += 6;
            int q = v - groups[g], t = groups[g + 5];
            int[] odd = Widths(inner ? q % t : q / t, groups[g + 1], elements, groups[g + 3], oddNoNarrow);
            int[] even = Widths(inner ? q / t : q % t, groups[g + 2], elements, groups[g + 4], !oddNoNarrow);
            int[] r = new int[2 * elements];
            for (int i = 0; i < elements; i++) { r[2 * i] = odd[i]; r[2 * i + 1] = even[i]; }
            return r;
        }

        // The widths of the given number of elements that take n modules, each at most max wide,
        // for value val, in the order of the standard's enumeration (ISO/IEC 24724, annex B).
        static int[] Widths(int val, int n, int elements, int max, bool noNarrow)
        {
            int[] w = new int[elements];
            int narrowMask = 0, bar;
            for (bar = 0; bar < elements - 1; bar++)
            {
                int width, sub = 0;
                for (width = 1, narrowMask |= 1 << bar; ; width++, narrowMask &= ~(1 << bar))
                {
                    int rest = elements - bar - 1;
                    sub = C(n - width - 1, rest - 1);
                    if (!noNarrow && narrowMask == 0 && n - width - rest >= rest) sub -= C(n - width - rest - 1, rest - 1);
                    if (rest > 1)
                    {
                        int less = 0;
                        for (int mxw = n - width - (rest - 1); mxw > max; mxw--) less += C(n - width - mxw - 1, rest - 2);
                        sub -= less * rest;
                    }
                    else if (n - width > max) sub--;
                    val -= sub;
                    if (val < 0) break;
                }
                val += sub;
                n -= width;
                w[bar] = width;
            }
            w[bar] = n;
            return w;
        }

        static int C(int n, int r)
        {
            long v = 1;
            for (int i = 1; i <= r; i++) v = v * (n - r + i) / i;
            return (int)v;
        }

        // 3 to the power k, modulo m: the checksum weights.
        static int Power(int k, int m)
        {
            int v = 1;
            while (k-- > 0) v = v * 3 % m;
            return v;
        }

        static string Bin(int v, int length)
        {
            return Convert.ToString(v, 2).PadLeft(length, '0');
        }

        static int Num(char c)
        {
            return c == '\u001d' ? 10 : c - '0';
        }

        static bool[] Modules(IEnumerable<int> widths, bool dark)
        {
            List<bool> m = new List<bool>();
            foreach (int w in widths) { m.AddRange(Enumerable.Repeat(dark, w)); dark = !dark; }
            return m.ToArray();
        }

        // The separator beside a row: its complement from module 4 to 4 before the end, but over
        // the finders that start at the given modules its light modules alternate, dark first
        // after each bar in the row's reading direction.
        static bool[] Separator(bool[] row, int from, bool rtl, params int[] finders)
        {
            bool[] s = new bool[row.Length];
            for (int i = from; i < row.Length - 4; i++) s[i] = !row[i];
            foreach (int f in finders)
                for (int j = 0, latch = 1; j < 15; j++)
                {
                    int i = rtl ? f + 14 - j : f + j;
                    s[i] = s[i] && latch == 1;
                    latch = row[i] ? 1 : 1 - latch;
                }
            return s;
        }

        // The middle separator of stacked rows: alternating from module 5 to 4 before the end.
        static bool[] Middle(int width)
        {
            bool[] s = new bool[width];
            for (int i = 5; i < width - 4; i += 2) s[i] = true;
            return s;
        }

        // Draws rows of modules one under the other, heights in millimetres, the text under them.
        static Bitmap Draw(float resolution, List<bool[]> rows, float[] heights, string text)
        {
            List<RectangleF> bars = new List<RectangleF>();
            float y = 0, w = 0;
            for (int i = 0; i < rows.Count; y += heights[i++])
                w = Math.Max(w, Utility.AddBars(bars, Utility.Runs(rows[i], 0), 0, y, heights[i]));
            return Utility.DrawText(resolution, bars, w, y, text);
        }
    }
}
