using Xunit;
using ZXing;

namespace Dratara.Reference.Tests
{
    public class LinearTests
    {
        static void Set(int code, string data)
        {
            Utility.Init();
            Utility.CurrentCode = code;
            Utility.DataToEncode = data;
        }

        [Fact]
        public void Code128()
        {
            Set(Utility.CODE_128, "ABC-123~009x");
            Assert.Equal("ABC-123\tx", Decode.Render(BarcodeFormat.CODE_128).Text);
        }

        [Fact]
        public void Gs1_128PutsFnc1FirstAndAfterVariableFields()
        {
            Set(Utility.CODE_128GS1, "(01)09501101530008(10)AB-123(21)X~999Y");
            Result r = Decode.Render(BarcodeFormat.CODE_128);
            Assert.Equal("]C1010950110153000810AB-123|21X|Y", r.Text.Replace('\u001d', '|'));
        }
    }
}
