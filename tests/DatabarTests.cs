/*
 * Checks DataBar output both by decoding it with ZXing and by comparing the exact module pattern
 * with reference dumps. Rows turns Utility's SVG copy into hex rows. Each test first resets the
 * settings through Decode.Set and then picks a subtype.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZXing;

namespace Dratara.Reference.Tests
{
    public class DatabarTests
    {
        static void Set(int subtype, string data)
        {
            // Decode.Set calls Init, so the subtype has to be set after it or it would be reset.
            Decode.Set(Utility.CODE_DATABAR, data);
            Utility.DatabarSubType = subtype;
        }

        // The module rows that GetCode drew, read from the SVG copy at one millimetre a module, in
        // hexadecimal as zint --dump prints them, light modules at the end left out.
        static string Rows()
        {
            // At one millimetre per module with zero margins, SVG x and width values in mm are
            // module positions starting at 0, and turning the text off keeps it out of the
            // drawing.
            Utility.ModuleWidth = 1;
            Utility.MarginX = Utility.MarginY = 0;
            Utility.HumanReadable = false;
            // Only the SVG copy is read, so the bitmap's resolution does not matter and it is
            // disposed at once.
            Utility.GetCode(72).Dispose();
            // Each match becomes {x, y, width} rounded to whole modules.
            var bars = Regex.Matches(Utility.SVG, "<rect x=\"([\\d.]+)mm\" y=\"([\\d.]+)mm\" width=\"([\\d.]+)mm\"").Cast<Match>()
                .Select(m => m.Groups.Cast<Group>().Skip(1).Select(g => (int)Math.Round(double.Parse(g.Value, CultureInfo.InvariantCulture))).ToArray());
            // Rectangles that share a y value form one module row, and the rows are ordered from
            // top to bottom.
            return string.Join(",", bars.GroupBy(b => b[1]).OrderBy(g => g.Key).Select(row =>
            {
                // A hundred nibbles hold up to 400 modules per row.
                int[] nibbles = new int[100];
                foreach (int[] b in row)
                    for (int x = b[0]; x < b[0] + b[2]; x++) nibbles[x / 4] |= 8 >> (x % 4);
                return string.Concat(nibbles.Select(n => n.ToString("X"))).TrimEnd('0');
            }));
        }

        [Fact]
        public void OmniAndTruncated()
        {
            Set(Utility.GS1_DB_OMNI, "0950110153000");
            // Thirteen digits get their check digit 3 appended, which gives the 14-digit GTIN read
            // back.
            Assert.Equal("09501101530003", Decode.Render(BarcodeFormat.RSS_14).Text);
            Set(Utility.GS1_DB_TRUNCATED, "(01)09501101530003");
            Assert.Equal("09501101530003", Decode.Render(BarcodeFormat.RSS_14).Text);
            // With the default settings, 13 modules × 0.33 mm + 2 × 5 mm margin + 1.4 × 10 pt text
            // (4.94 mm) is 19.23 mm. At 300 dpi that is 227.1 pixels, rounded up to 228.
            Assert.Equal(Math.Ceiling((13 * 0.33f + 2 * 5 + 1.4f * 10 * 25.4f / 72) * 300 / 25.4f), Utility.GetCode(300).Height);
        }

        [Fact]
        public void Stacked()
        {
            Set(Utility.GS1_DB_STACKED, "0950110153000");
            Assert.Equal("414147F97B5C8,0CB6A85484A8,A36C5F833B734", Rows());
        }

        [Fact]
        public void StackedOmni()
        {
            Set(Utility.GS1_DB_STACKED_OMNI, "0950110153000");
            Assert.Equal("414147F97B5C8,0EBEA80484A,055555555554,0C93A054C48C,A36C5F833B734", Rows());
        }

        [Fact]
        public void Limited()
        {
            Set(Utility.GS1_DB_LIMITED, "1501234567890");
            // The first data starts with 1 and is drawn, while the same data starting with 2 is
            // refused by Limited.
            Assert.Equal("46636A74AD349637334", Rows());
            Set(Utility.GS1_DB_LIMITED, "2501234567890");
            Assert.Throws<ArgumentException>(() => Utility.GetCode(300));
        }

        [Fact]
        public void Expanded()
        {
            Set(Utility.GS1_DB_EXPANDED, "(01)98898765432106(3202)012345(15)991231");
            Assert.Equal("(01)98898765432106(3202)012345(15)991231", Decode.Render(BarcodeFormat.RSS_EXPANDED).Text);
            Set(Utility.GS1_DB_EXPANDED, "(10)ab-12(21)XYZ%(22)A1");
            Assert.Equal("(10)ab-12(21)XYZ%(22)A1", Decode.Render(BarcodeFormat.RSS_EXPANDED).Text);
            Set(Utility.GS1_DB_EXPANDED, "(01)98898765432107");
            // A wrong check digit in Expanded makes GetCode return null instead of throwing;
            // Program reports that null as an error.
            Assert.Null(Utility.GetCode(300));
        }

        [Fact]
        public void ExpandedStacked()
        {
            Set(Utility.GS1_DB_EXPANDED_STACKED, "(01)98898765432106(15)991231(21)123456789");
            // Symbols per row is set after Set because Init would reset it. With 4 symbols per
            // row, the dump holds the stacked rows and the separator patterns between them.
            Utility.SymbolsPerRow = 4;
            Assert.Equal("5CC8EFF0A713DA062BE069C094,0337100A58EC25F9D415163F4,0555555555555555555555554,07636100A02C9A1F6940A620C,"
                + "B89C9CFF5FD365E0943F19DF28,07636100A02C9A1F6940A620C,0555555555555555555555554,0C7354AA441CAF6E3401,438CA300BBE35091CBFE68", Rows());
        }

        [Fact]
        public void WrongGtinIsRefused()
        {
            Set(Utility.GS1_DB_OMNI, "09501101530004");
            Assert.Throws<ArgumentException>(() => Utility.GetCode(300));
        }
    }
}
