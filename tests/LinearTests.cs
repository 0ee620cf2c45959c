/*
 * Tests the linear codes by decoding them with ZXing or, where ZXing has no reader, by reading the
 * narrow and wide bars from the SVG copy that GetCode leaves in Utility.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZXing;

namespace Dratara.Reference.Tests
{
    public class LinearTests
    {
        [Fact]
        public void Code128()
        {
            Decode.Set(Utility.CODE_128, "ABC-123~009x");
            // "~009" puts byte 9, a tab, into the data.
            Assert.Equal("ABC-123\tx", Decode.Render(BarcodeFormat.CODE_128).Text);
        }

        [Fact]
        public void Gs1_128PutsFnc1FirstAndAfterVariableFields()
        {
            Decode.Set(Utility.CODE_128GS1, "(01)09501101530008(10)AB-123(21)X~999Y");
            Result r = Decode.Render(BarcodeFormat.CODE_128);
            // Group separators are shown as '|'. The ~999 in the data comes out as a separator
            // too.
            Assert.Equal("]C1010950110153000810AB-123|21X|Y", r.Text.Replace('\u001d', '|'));
        }
    
        // The bars that GetCode drew, narrow (N) or wide (W), read from the SVG copy.
        static string Bars()
        {
            Utility.GetCode(300).Dispose();
            return string.Concat(Regex.Matches(Utility.SVG, "<rect [^>]* width=\"([\\d.]+)mm").Cast<Match>()
                .Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) > 1.5f * Utility.ModuleWidth ? "W" : "N"));
        }

        [Fact]
        public void Code39WithCheckPznAndLaetus()
        {
            Decode.Set(Utility.CODE_39, "CODE-39");
            Utility.Checksum = true;
            // With Checksum on, the check character P is appended.
            Assert.Equal("CODE-39P", Decode.Render(BarcodeFormat.CODE_39).Text);
            Decode.Set(Utility.CODE_PZN, "123456");
            // PZN gets a leading '-' and check digit 2, from 1·2 + 2·3 + 3·4 + 4·5 + 5·6 + 6·7 =
            // 112, which is 2 mod 11.
            Assert.Equal("-1234562", Decode.Render(BarcodeFormat.CODE_39).Text);
            Decode.Set(Utility.CODE_LAETUS, "1234");
            // Pharmacode: 1234 is even so it gives W and 616, which gives W and 307. Odd values
            // give N, and read backwards the bars are NNWWNWNNWW.
            Assert.Equal("NNWWNWNNWW", Bars());
        }

        [Fact]
        public void Interleaved2of5AndItf14()
        {
            Decode.Set(Utility.CODE_25IL, "12345");
            // An odd number of digits gets a leading 0.
            Assert.Equal("012345", Decode.Render(BarcodeFormat.ITF).Text);
            Decode.Set(Utility.CODE_ITF14, "1234567890123");
            Assert.Equal("12345678901231", Decode.Render(BarcodeFormat.ITF).Text);
        }

        [Fact]
        public void Industrial2of5()
        {
            Decode.Set(Utility.CODE_25IND, "12345");
            // Start WWN, five bars for each digit, then stop WNW; only bars are rectangles.
            Assert.Equal("WWN" + "WNNNW" + "NWNNW" + "WWNNN" + "NNWNW" + "WNWNN" + "WNW", Bars());
        }

        [Fact]
        public void Codabar()
        {
            Decode.Set(Utility.CODE_CODABAR, "A40156B");
            Assert.Equal("A40156B", Decode.Render(BarcodeFormat.CODABAR).Text);
            Decode.Set(Utility.CODE_CODABAR, "40156");
            // Without start and stop characters, A is put at both ends.
            Assert.Equal("A40156A", Decode.Render(BarcodeFormat.CODABAR).Text);
        }

        [Theory]
        [InlineData(Utility.CODE_39, "abc#")]
        [InlineData(Utility.CODE_PZN, "100009")]
        [InlineData(Utility.CODE_LAETUS, "131071")]
        [InlineData(Utility.CODE_ITF14, "12345678901232")]
        [InlineData(Utility.CODE_25IND, "12a")]
        [InlineData(Utility.CODE_CODABAR, "A12*B")]
        public void DataTheCodeCannotTakeIsRefused(int code, string data)
        {
            Decode.Set(code, data);
            Assert.Throws<ArgumentException>(() => Utility.GetCode(300));
        }
    }
}
