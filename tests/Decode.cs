/*
 * Helpers shared by the test classes. Set resets Utility and chooses a code and its data, Render
 * draws the current settings, and Read decodes a bitmap with ZXing, failing the test when nothing
 * is found. Because every test changes Utility's static settings, the assembly turns off parallel
 * test runs.
 */
using System.Drawing;
using Xunit;
using ZXing;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dratara.Reference.Tests
{
    static class Decode
    {
        public static void Set(int code, string data)
        {
            // Init first, so no setting from an earlier test leaks into this one.
            Utility.Init();
            Utility.CurrentCode = code;
            Utility.DataToEncode = data;
        }

        /// <summary>Renders the current settings through GetCode and reads the symbol back.</summary>
        public static Result Render(BarcodeFormat format)
        {
            using (Bitmap b = Utility.GetCode(300))
                return Read(b, format);
        }

        public static Result Read(Bitmap b, BarcodeFormat format)
        {
            BarcodeReader reader = new BarcodeReader();
            reader.Options.PossibleFormats = new[] { format };
            reader.Options.TryHarder = true;
            // Assuming GS1 makes the reader report FNC1 as the "]C1" prefix that the GS1-128 test
            // expects.
            reader.Options.AssumeGS1 = true;
            // Keeping the Codabar start and stop characters lets the tests see which ones were
            // drawn.
            reader.Options.ReturnCodabarStartEnd = true;
            Result r = reader.Decode(b);
            Assert.NotNull(r);
            return r;
        }
    }
}
