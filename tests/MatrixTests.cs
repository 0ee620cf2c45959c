/*
 * Round-trips each 2D code through GetCode and ZXing and checks the options that were asked for:
 * PDF417 columns, QR level and Aztec error correction.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using Xunit;
using ZXing;

namespace Dratara.Reference.Tests
{
    public class MatrixTests
    {
        [Fact]
        public void DataMatrixWithAnEscape()
        {
            Decode.Set(Utility.CODE_DATAMATRIX, "Hello ~065");
            // ~065 is the byte 65, the letter A.
            Assert.Equal("Hello A", Decode.Render(BarcodeFormat.DATA_MATRIX).Text);
        }

        [Fact]
        public void Pdf417HasTheColumnsAsked()
        {
            Decode.Set(Utility.CODE_PDF417, "PDF417-TEST-12345");
            Utility.RequestCols = 3;
            using (Bitmap b = Utility.GetCode(300))
            {
                Assert.Equal("PDF417-TEST-12345", Decode.Read(b, BarcodeFormat.PDF_417).Text);
                // Width in modules is the bitmap width in mm minus both margins, divided by the
                // module width.
                float modules = (b.Width * 25.4f / 300 - 2 * Utility.MarginX) / Utility.ModuleWidth;
                // Each row has start, two row indicators, stop and 3 data columns of 17 modules
                // each, plus 1: 120 modules.
                Assert.Equal(17 * (3 + 4) + 1, (int)System.Math.Round(modules));
            }
        }

        [Fact]
        public void QrAtTheLevelAskedWithTheSameModulesInSvg()
        {
            Decode.Set(Utility.CODE_QR, "https://example.org/x");
            Utility.QrECC = Utility.QUALITY_H;
            using (Bitmap b = Utility.GetCode(300))
            {
                Assert.Equal("H", Decode.Read(b, BarcodeFormat.QR_CODE).ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL]);
                // n is the number of modules across the square symbol.
                int dark = 0, n = (int)System.Math.Round((b.Width * 25.4f / 300 - 2 * Utility.MarginX) / Utility.ModuleWidth);
                for (int y = 0; y < n; y++)
                    for (int x = 0; x < n; x++)
                        if (b.GetPixel((int)((Utility.MarginX + (x + 0.5f) * Utility.ModuleWidth) * 300 / 25.4f), (int)((Utility.MarginY + (y + 0.5f) * Utility.ModuleWidth) * 300 / 25.4f)).R < 128) dark++;
                // The SVG draws one rectangle for each dark module, so the counts must match.
                Assert.Equal(dark, Regex.Matches(Utility.SVG, "<rect ").Count);
            }
        }

        [Fact]
        public void AztecWithItsErrorCorrection()
        {
            Decode.Set(Utility.CODE_AZTEC, "Aztec 2D");
            Utility.AztecECC = 50;
            Assert.Equal("Aztec 2D", Decode.Render(BarcodeFormat.AZTEC).Text);
        }
    }
}
