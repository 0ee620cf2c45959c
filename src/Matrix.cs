using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Datamatrix.Encoder;
using ZXing.QrCode.Internal;

namespace Dratara.Reference
{
    /// <summary>Data Matrix ECC 200, the smallest square symbol that holds the data.</summary>
    internal class Datamatrix
    {
        public Bitmap DM_createCode(float resolution)
        {
            return Utility.DrawMatrix(resolution, new ZXing.Datamatrix.DataMatrixWriter(), BarcodeFormat.DATA_MATRIX,
                new Dictionary<EncodeHintType, object> { { EncodeHintType.DATA_MATRIX_SHAPE, SymbolShapeHint.FORCE_SQUARE } }, Utility.ModuleWidth);
        }
    }

    /// <summary>PDF417 with RequestCols data columns (the encoder's choice at -1), rows Ratio modules high.</summary>
    internal class PDF417
    {
        public Bitmap PD_createCode(float resolution)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.PDF417_ASPECT_RATIO, ZXing.PDF417.Internal.PDF417AspectRatio.A1 } };
            if (Utility.RequestCols > 0)
                hints[EncodeHintType.PDF417_DIMENSIONS] = new ZXing.PDF417.Internal.Dimensions(Utility.RequestCols, Utility.RequestCols, 3, 90);
            return Utility.DrawMatrix(resolution, new ZXing.PDF417.PDF417Writer(), BarcodeFormat.PDF_417, hints, Utility.Ratio * Utility.ModuleWidth);
        }
    }

    /// <summary>QR Code at the error correction level of QrECC, whose values are the QR format bits.</summary>
    internal class QR
    {
        public Bitmap QR_createCode(float resolution)
        {
            return Utility.DrawMatrix(resolution, new ZXing.QrCode.QRCodeWriter(), BarcodeFormat.QR_CODE,
                new Dictionary<EncodeHintType, object> { { EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.forBits(Utility.QrECC) } }, Utility.ModuleWidth);
        }
    }

    /// <summary>Aztec with AztecECC percent error correction.</summary>
    internal class Aztec
    {
        public Bitmap AZ_createCode(float resolution)
        {
            return Utility.DrawMatrix(resolution, new ZXing.Aztec.AztecWriter(), BarcodeFormat.AZTEC,
                new Dictionary<EncodeHintType, object> { { EncodeHintType.ERROR_CORRECTION, Utility.AztecECC } }, Utility.ModuleWidth);
        }
    }
}
