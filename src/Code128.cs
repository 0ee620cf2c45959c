using System.Drawing;
using System.Text;
using ZXing.OneD;

namespace Dratara.Reference
{
    /// <summary>
    /// Code 128, and GS1-128 when Utility.Gs1 is set; the flag byte 0x86 (~999) is FNC1.
    /// </summary>
    internal class Code128
    {
        public Bitmap Code128_createCode(float resolution)
        {
            string data = Encoding.GetEncoding(28591).GetString(Utility.processTilde(Utility.DataToEncode)).Replace('\u0086', '\u00f1');
            if (Utility.Gs1) data = "\u00f1" + Utility.Gs1Data(data, "\u00f1");
            return Utility.DrawLinear(resolution, Utility.Runs(new Code128Writer().encode(data), 0), Utility.DataToEncode, 0);
        }
    }
}
