/*
 * Runs Program.Main as the command line would and checks the files it writes, the saving of
 * defaults, usage errors, the evaluation mode and tilde escapes.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZXing;

namespace Dratara.Reference.Tests
{
    public class StartTests
    {
        [Fact]
        public void WritesSvgAndPngWithTheSameBars()
        {
            string svg = Path.GetTempFileName(), png = Path.GetTempFileName();
            // FORMAT_SVG is a constant name, which Main turns into its value.
            Assert.Equal(0, Program.Main(new[] { "DataToEncode=ABC-123", "OutputFormat=FORMAT_SVG", svg }));
            Assert.Equal(0, Program.Main(new[] { "DataToEncode=ABC-123", "OutputFormat=FORMAT_PNG", png }));
            using (Bitmap b = new Bitmap(png))
            {
                Assert.Equal("ABC-123", Decode.Read(b, BarcodeFormat.CODE_128).Text);
                int bars = 0;
                // Counts light-to-dark edges on a row one third down, one for each bar.
                for (int x = 1; x < b.Width; x++)
                    if (b.GetPixel(x, b.Height / 3).R < 128 && b.GetPixel(x - 1, b.Height / 3).R >= 128) bars++;
                // Each bar is one SVG rectangle.
                Assert.Equal(bars, Regex.Matches(File.ReadAllText(svg), "<rect ").Count);
            }
        }

        [Fact]
        public void EpsAndJpegWithCropMarksAndOverUnderText()
        {
            string eps = Path.GetTempFileName(), jpg = Path.GetTempFileName();
            string[] args = { "DataToEncode=ABC-123", "BoundingBox=True", "Over=Top", "Under=Bottom", "HumanReadable=False" };
            Assert.Equal(0, Program.Main(args.Concat(new[] { "OutputFormat=FORMAT_EPS", eps }).ToArray()));
            Assert.Equal(0, Program.Main(args.Concat(new[] { "OutputFormat=FORMAT_JPEG", jpg }).ToArray()));
            string text = File.ReadAllText(eps);
            Assert.StartsWith("%!PS-Adobe", text);
            // The Over and Under texts appear as PostScript show commands.
            Assert.Contains("(Top) show", text);
            Assert.Contains("(Bottom) show", text);
            using (Bitmap b = new Bitmap(jpg))
            {
                Assert.Equal("ABC-123", Decode.Read(b, BarcodeFormat.CODE_128).Text);
                // The bounding box marks darken pixels next to the top-left and bottom-right
                // corners.
                Assert.True(b.GetPixel(1, 1).R < 128 && b.GetPixel(b.Width - 2, b.Height - 2).R < 128);
                int dark = 0;
                // With HumanReadable off, dark pixels in the middle of the top fifth come from the
                // Over text.
                for (int y = 0; y < b.Height * 2 / 10; y++)
                    for (int x = b.Width / 3; x < b.Width * 2 / 3; x++)
                        if (b.GetPixel(x, y).R < 128) dark++;
                Assert.True(dark > 0);
            }
        }

        [Fact]
        public void SaveIsWhereTheNextStartBegins()
        {
            try
            {
                // With save and no output file, Main returns 0 after saving.
                Assert.Equal(0, Program.Main(new[] { "save", "DataToEncode=SAVED-1", "ModuleWidth=0.5", "CurrentCode=CODE_39" }));
                // A second Init reads back what was saved.
                Utility.Init();
                Assert.Equal("SAVED-1", Utility.DataToEncode);
                Assert.Equal(0.5f, Utility.ModuleWidth);
                Assert.Equal(Utility.CODE_39, Utility.CurrentCode);
            }
            finally
            {
                // Reset puts the saved settings back to their defaults so other tests start from
                // them.
                Barcode.Properties.Settings.Default.Reset();
            }
        }

        [Fact]
        public void UnknownNameOrNoFileIsAUsageError()
        {
            // An unknown name returns 2 even when an output file is given.
            Assert.Equal(2, Program.Main(new[] { "NoSuchName=1", "x.png" }));
            Assert.Equal(2, Program.Main(new string[0]));
        }

        [Fact]
        public void WithoutAValidKeyItRunsInEvaluationMode()
        {
            // Precondition: no key file is stored.
            Assert.False(File.Exists(Utility.Storage));
            Program.Main(new[] { "save", "Eval=False" });
            // Eval is still set after a run that asks for Eval=False.
            Assert.True(Utility.Eval);
            // Verify takes the key already split at hyphens, as Main passes it.
            Assert.False(Utility.Verify("AAAAA-BBBBB-CCCCC-DDDDD".Split('-')));
            Assert.False(Utility.Verify("AAAAA-BBBBB-CCCCC-DDDDD-EEEE".Split('-')));
            Assert.False(Utility.Verify("AAAAA-BBBBB-XXCCC-DDDDD-00000".Split('-')));
            Assert.False(Utility.Verify("AAAAA-BBBBB-10CCC-DDDDD-12345".Split('-')));
        }

        [Fact]
        public void TildeEscapes()
        {
            // Three decimal digits after a tilde give one byte value.
            Assert.Equal(new byte[] { 65, 0x86, 66 }, Utility.processTilde("~065~999~200B"));
            // A tilde with fewer than three digits after it is kept as it is.
            Assert.Equal(new byte[] { (byte)'x', (byte)'~', (byte)'1', (byte)'2' }, Utility.processTilde("x~12"));
            // A character above 0xFF keeps only its low byte, 0x41 here.
            Assert.Equal(new byte[] { 0x41 }, Utility.processTilde("\u0141"));
            // Non-digits after a tilde throw FormatException.
            Assert.Throws<System.FormatException>(() => Utility.processTilde("~ab1x"));
        }
    }
}
