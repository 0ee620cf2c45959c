/*
 * Adds symbology options to the shared Utility state: QR quality levels, EAN size steps, and the
 * error level, symbols-per-row and DataBar subtype fields that ResetToDefaults loads.
 * SymbolsPerRow is the only property here that checks its input.
 */
namespace Dratara.Reference
{
	internal static partial class Utility
	{
        #region Constants

        /// <summary>
        /// The ten EAN_SC values span 0 to 9, the same range as the indexes of eansizes.
        /// </summary>
        public const int EAN_SC0 = 0;
        public const int EAN_SC1 = 1;
        public const int EAN_SC2 = 2;
        public const int EAN_SC3 = 3;
        public const int EAN_SC4 = 4;
        public const int EAN_SC5 = 5;
        public const int EAN_SC6 = 6;
        public const int EAN_SC7 = 7;
        public const int EAN_SC8 = 8;
        public const int EAN_SC9 = 9;

        public const int QUALITY_L = 1; 
        /// <summary>
        /// QUALITY_M is the level ResetToDefaults gives _qrECC.
        /// </summary>
        public const int QUALITY_M = 0;
        public const int QUALITY_Q = 3;
        public const int QUALITY_H = 2;

        #endregion

        private static int _qrECC;
        private static int _aztecECC;
        private static int _symbolsPerRow;
        private static int _databarSubType;


        public static int QrECC { get { return _qrECC; } set { _qrECC = value; } }
        public static int AztecECC { get { return _aztecECC; } set { _aztecECC = value; } }
        public static int DatabarSubType { get { return _databarSubType; } set { _databarSubType = value; } }
        /// <summary>
        /// Clamps the value to 4 through 20, then raises odd values by one: 7 becomes 8, 21 becomes
        /// 20 and 3 becomes 4. The stored value is always even and within range.
        /// </summary>
        public static int SymbolsPerRow { get { return _symbolsPerRow; } set {
                if (value<4) value = 4;
                if (value>20) value = 20;
                if ((value & 0x0001) == 0x0001) value += 1; // must be even number
                _symbolsPerRow = value;
            } }
    }
}
