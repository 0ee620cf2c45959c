/*
 * Renders the EAN, UPC and ISBN codes and reads them back, checking that missing check digits are
 * added, add-ons are carried and bad input throws ArgumentException.
 */
using System;
using Xunit;
using ZXing;

namespace Dratara.Reference.Tests
{
    public class EanTests
    {
        static Result Render(int code, string data, BarcodeFormat format, string addon = "")
        {
            Decode.Set(code, data);
            // The add-on is set after Decode.Set, because the Init call there would clear it.
            Utility.Addon = addon;
            return Decode.Render(format);
        }

        [Fact]
        public void EanAndIsbnWithTheirCheckDigitAndAddOn()
        {
            // Twelve digits get check digit 1 appended, and the add-on is read back as the
            // extension.
            Result r = Render(Utility.CODE_EAN13, "400638133393", BarcodeFormat.EAN_13, "12");
            Assert.Equal("4006381333931", r.Text);
            Assert.Equal("12", r.ResultMetadata[ResultMetadataType.UPC_EAN_EXTENSION]);
            Assert.Equal("52495", Render(Utility.CODE_EAN13, "4006381333931", BarcodeFormat.EAN_13, "52495").ResultMetadata[ResultMetadataType.UPC_EAN_EXTENSION]);
            Assert.Equal("12345670", Render(Utility.CODE_EAN8, "1234567", BarcodeFormat.EAN_8).Text);
            // An ISBN-10 is drawn as EAN-13 with the 978 prefix and a new check digit, 0 here.
            Assert.Equal("9783161484100", Render(Utility.CODE_ISBN10, "3-16-148410-0", BarcodeFormat.EAN_13).Text);
            Assert.Equal("9791234567896", Render(Utility.CODE_ISBN13, "979-1-234-56789-6", BarcodeFormat.EAN_13).Text);
        }

        [Fact]
        public void UpcAAndUpcE()
        {
            Assert.Equal("036000291452", Render(Utility.CODE_UPCA, "03600029145", BarcodeFormat.UPC_A).Text);
            Assert.Equal("01234565", Render(Utility.CODE_UPCE, "0123456", BarcodeFormat.UPC_E).Text);
            // Six digits without the leading 0 give the same UPC-E symbol as seven with it.
            Assert.Equal("01234565", Render(Utility.CODE_UPCE, "123456", BarcodeFormat.UPC_E).Text);
        }

        [Fact]
        public void WrongCheckDigitsIsbnsAndAddOnsAreRefused()
        {
            // Refused inputs, in order: a wrong check digit, an ISBN-13 that starts with 977, a
            // 9-digit ISBN-10 and a 3-digit add-on.
            Assert.Throws<ArgumentException>(() => Render(Utility.CODE_EAN13, "4006381333932", BarcodeFormat.EAN_13));
            Assert.Throws<ArgumentException>(() => Render(Utility.CODE_ISBN13, "977-1-234-56789-6", BarcodeFormat.EAN_13));
            Assert.Throws<ArgumentException>(() => Render(Utility.CODE_ISBN10, "3-16-148410", BarcodeFormat.EAN_13));
            Assert.Throws<ArgumentException>(() => Render(Utility.CODE_EAN13, "400638133393", BarcodeFormat.EAN_13, "123"));
        }
    }
}
