/*
 * Holds the shared static state of the barcode generator and turns it into output. GetCode picks a
 * symbology encoder by CurrentCode and gets a Bitmap from it. It overrides the module sizes for
 * that one call, restores them afterwards, and can add corner marks. Init and ResetToDefaults load
 * the state from the application's Settings object, and SaveDefaults writes it back. The Vector*
 * methods build EPS and SVG text in static strings, in this order: VectorReset, VectorHeader, any
 * number of VectorBar, VectorFrame and VectorText calls, then VectorFooter. MakeBar and AddModule
 * paint a shrunk rectangle and repeat it in the vector output.
 */
using System;
using System.Globalization;
using System.Drawing;


namespace Dratara.Reference
{
    /// <summary>
    /// Counts for one group of equal error-correction blocks, set together by the constructor.
    /// </summary>
    public struct	binfo
    {
        public int blocks;					   // number of equal blocks
        public int data;						      // total number of data codewords
        public int ecc;						      // total number of ecc words
        public
            binfo(int b, int d, int e)
        {
            blocks = b; data = d; ecc = e;
        }
    }

    /// <summary>
    /// Parameters of one matrix-symbol version and quality. blockinfo is an array, so copying a
    /// vinfo copies only the reference, and every copy shares the same binfo elements.
    /// </summary>
    public struct	vinfo
    {
        public int modules;	     // number of modules per side of barcode
        public int version;					 // number of barcode version
        public int quality;				                  // ecc quality
        public int lbitsalpha;	          // length indicator in bit for alpha
        public int lbitsnumeric;        // length indicator in bit for numeric
        public int lbitsbyte; 		      // length indicator in bit for byte
        public int codewords;						// total number of codewords
        public int eccwords;				   // total number of ecc codewords
        public int blockinfos;				      // total number of ecc blocks
        public binfo[] blockinfo;								// block info
        public
            vinfo(int m, int v, int q, int l1, int l2, int l3, int c, int e, int b, binfo[] bl)
        {
            modules = m; version = v; quality = q; lbitsalpha = l1; lbitsnumeric = l2;
            lbitsbyte = l3; codewords = c; eccwords = e; blockinfos = b; blockinfo = bl;
        }
    }

    /// <summary>
    /// As with vinfo, every copy of this struct shares one position array.
    /// </summary>
    public struct	ainfo					           // information about alignment
    {
        public int version;					 // number of barcode version
        public int patterns;						    // number of alignments
        public int[] position;		              // array with alignment offsets
        public
            ainfo(int v, int p, int[] p2)
        {
            version = v; patterns = p; position = p2;
        }
    }
    internal static partial class Utility
    {
        public const int FORMAT_EPS = 0;
        public const int FORMAT_SVG = 1;
        public const int FORMAT_TIFF = 2;
        public const int FORMAT_PNG = 3;
        public const int FORMAT_JPEG = 4;
        /// <summary>
        /// Symbology identifiers that GetCode switches on. Their numeric order also matters to
        /// doOverUnder.
        /// </summary>
        public const int CODE_EAN8 = 1000;
        public const int CODE_EAN13 = 1001;
        public const int CODE_ISBN10 = 1002;
        public const int CODE_ISBN13 = 1003;
        public const int CODE_UPCA = 1004;
        public const int CODE_UPCE = 1005;
        public const int CODE_128 = 1006;
        public const int CODE_128GS1 = 1007;
        public const int CODE_25IL = 1008;
        public const int CODE_25IND = 1009;
        public const int CODE_ITF14 = 1010;
        public const int CODE_39 = 1011;
        public const int CODE_PZN = 1012;
        public const int CODE_LAETUS = 1013;
        public const int CODE_CODABAR = 1014;
        public const int CODE_DATAMATRIX = 1015;
        public const int CODE_PDF417 = 1016;
        public const int CODE_QR = 1017;
        public const int CODE_AZTEC = 1018;
        public const int CODE_DATABAR = 1019;
        /// <summary>
        /// DataBar variants, chosen by _databarSubType inside the CODE_DATABAR case of GetCode.
        /// </summary>
        public const int GS1_DB_OMNI = 0;
        public const int GS1_DB_STACKED_OMNI = 1;
        public const int GS1_DB_EXPANDED = 2;
        public const int GS1_DB_EXPANDED_STACKED = 3;
        public const int GS1_DB_TRUNCATED = 4;
        public const int GS1_DB_STACKED = 5;
        public const int GS1_DB_LIMITED = 6;
        public const int MAX_DATA = 4096;
        public const int MAX_FLEXCODE = 40;

        /// <summary>
        /// The static fields below form one process-wide configuration, and every property is a
        /// plain get/set over one of them, so all callers share the same state.
        /// </summary>
        private static int _outputFormat;
        private static int _outputResolution;
        private static bool _eval;
        private static bool _showBoundingBox;
        private static bool _writeFiles;

        /// <summary>
        /// _eps and _svg collect text from the Vector* methods. VectorReset and ResetToDefaults
        /// empty all three.
        /// </summary>
        private static string _svg;
        private static string _xaml;
        private static string _eps;

        /// <summary>
        /// Symbol size in millimetres, recorded by VectorHeader. The EPS writers subtract y from
        /// _bbHeight because PostScript's y axis grows upward, while callers pass y growing
        /// downward, as the SVG output uses it unchanged.
        /// </summary>
        private static float _bbHeight;
        private static float _bbWidth;

        /// <summary>
        /// Fixed en-US culture passed to String.Format so that numbers in the EPS and SVG output
        /// use a dot as decimal separator. It stays null until Init runs.
        /// </summary>
        private static CultureInfo _usCulture;

        public static int OutputFormat { get { return _outputFormat; } set { _outputFormat = value; } }
        public static int OutputResolution { get { return _outputResolution; } set { _outputResolution = value; } }
        public static bool Eval { get { return _eval; } set { _eval = value; } }
        public static string Storage => "keys.dats";

        private static int _currentCode;

        public static int CurrentCode { get { return _currentCode; } set { _currentCode = value; } }
        public static string EPS { get { return _eps; } }
        public static string SVG { get { return _svg; } }
        public static string XAML { get { return _xaml; } }

        private static string _dataToEncode;
        private static string _over;
        private static string _under;
        private static bool _checksum;
        private static float _moduleWidth;
        private static float _moduleHeight;
        private static float _ratio;
        private static bool _humanReadable;
        private static float _humanReadableSize;
        private static string _humanReadableFont;
        private static float _marginX;
        private static float _marginY;
        private static float _reduction;
        private static float _currentEANReduce;
        private static int _currentEANSize;
        private static bool _showChevron;
        private static float _EANFontSize;
        private static string _addon;
        private static bool _gs1;
        private static int _requestCols;

        public static string DataToEncode { get { return _dataToEncode; } set { _dataToEncode = value; } }
        public static string Over { get { return _over; } set { _over = value; } }
        public static string Under { get { return _under; } set { _under = value; } }
        public static bool Checksum { get { return _checksum; } set { _checksum = value; } }
        public static float ModuleWidth { get { return _moduleWidth; } set { _moduleWidth = value; } }
        public static float ModuleHeight { get { return _moduleHeight; } set { _moduleHeight = value; } }
        public static float Ratio { get { return _ratio; } set { _ratio = value; } }
        public static bool HumanReadable { get { return _humanReadable; } set { _humanReadable = value; } }
        public static float HumanReadableSize { get { return _humanReadableSize; } set { _humanReadableSize = value; } }
        public static string HumanReadableFont { get { return _humanReadableFont; } set { _humanReadableFont = value; } }
        public static float MarginX { get { return _marginX; } set { _marginX = value; } }
        public static float MarginY { get { return _marginY; } set { _marginY = value; } }
        public static float Reduction { get { return _reduction; } set { _reduction = value; } }
        public static bool BoundingBox { get { return _showBoundingBox; } set { _showBoundingBox = value; } }
        public static bool WriteFiles { get { return _writeFiles; } set { _writeFiles = value; } }
        public static float CurrentEANReduce { get { return _currentEANReduce; } set { _currentEANReduce = value; } }
        public static int CurrentEANSize { get { return _currentEANSize; } set { _currentEANSize = value; } }
        public static bool Chevron { get { return _showChevron; } set { _showChevron = value; } }
        public static string Addon { get { return _addon; } set { _addon = value; } }
        public static float EANFontSize { get { return _EANFontSize; } set { _EANFontSize = value; } }
        public static bool Gs1 { get { return _gs1; } set { _gs1 = value; } }
        public static int RequestCols { get { return _requestCols; } set { _requestCols = value; } }

        /// <summary>
        /// Size multipliers indexed by _currentEANSize, which must lie between 0 and 9. GetCode
        /// scales the EAN and UPC module width and height by the chosen entry.
        /// </summary>
        private static float[] eansizes = { .818f, .9f, 1.0f, 1.1f, 1.2f, 1.35f, 1.5f, 1.65f, 1.85f, 2.0f };

        /// <summary>
        /// Must run before any rendering: it creates _usCulture and then loads the stored settings
        /// through ResetToDefaults.
        /// </summary>
        public static void Init()
        {
            _eval = false; _usCulture = new CultureInfo("en-US", false);
            ResetToDefaults();
        }

        /// <summary>
        /// Copies the current state into the application settings and persists it with Save. Only
        /// _marginX is stored, and ResetToDefaults gives that one value to both margins. Over,
        /// Under, EANFontSize, the QR and Aztec error levels and the symbols per row are not
        /// written here.
        /// </summary>
        public static void SaveDefaults()
        {
            Barcode.Properties.Settings.Default.dataToEncode = _dataToEncode;
            Barcode.Properties.Settings.Default.codeType = _currentCode;
            Barcode.Properties.Settings.Default.addon = _addon;
            Barcode.Properties.Settings.Default.moduleHeight = _moduleHeight;
            Barcode.Properties.Settings.Default.moduleWidth = _moduleWidth;
            Barcode.Properties.Settings.Default.ratio = _ratio;
            Barcode.Properties.Settings.Default.humanReadable = _humanReadable;
            Barcode.Properties.Settings.Default.humanReadableFont = _humanReadableFont;
            Barcode.Properties.Settings.Default.humanReadableSize = _humanReadableSize;
            Barcode.Properties.Settings.Default.boundingBox = _showBoundingBox;
            Barcode.Properties.Settings.Default.reduction = _reduction;
            Barcode.Properties.Settings.Default.databarSubtype = _databarSubType;
            Barcode.Properties.Settings.Default.eanReduce = _currentEANReduce;
            Barcode.Properties.Settings.Default.eanSize = _currentEANSize;
            Barcode.Properties.Settings.Default.checksum = _checksum;
            Barcode.Properties.Settings.Default.sentinel = _showChevron;
            Barcode.Properties.Settings.Default.outputFormat = _outputFormat;
            Barcode.Properties.Settings.Default.outputResolution = _outputResolution;
            Barcode.Properties.Settings.Default.margin = _marginX;
            Barcode.Properties.Settings.Default.exportFilenames = _writeFiles;
            Barcode.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Loads state from the stored settings and clears Over, Under and the three vector
        /// buffers. Gs1 is derived from the code type, and RequestCols is set to -1.
        /// </summary>
        public static void ResetToDefaults()
        {
            _outputFormat = Barcode.Properties.Settings.Default.outputFormat;
            _outputResolution = Barcode.Properties.Settings.Default.outputResolution;
            _currentCode = Barcode.Properties.Settings.Default.codeType;
            _showBoundingBox = Barcode.Properties.Settings.Default.boundingBox;
            _writeFiles = Barcode.Properties.Settings.Default.exportFilenames;
            _dataToEncode = Barcode.Properties.Settings.Default.dataToEncode;
            _over = "";
            _under = "";
            _svg = "";
            _xaml = "";
            _eps = "";
            _bbHeight = 0;
            _checksum = Barcode.Properties.Settings.Default.checksum;
            _moduleHeight = Barcode.Properties.Settings.Default.moduleHeight;
            _moduleWidth = Barcode.Properties.Settings.Default.moduleWidth;
            _ratio = Barcode.Properties.Settings.Default.ratio;
            _humanReadable = Barcode.Properties.Settings.Default.humanReadable;
            _humanReadableSize = Barcode.Properties.Settings.Default.humanReadableSize;
            _humanReadableFont = Barcode.Properties.Settings.Default.humanReadableFont;
            _reduction = Barcode.Properties.Settings.Default.reduction;
            _marginX = Barcode.Properties.Settings.Default.margin;
            _marginY = Barcode.Properties.Settings.Default.margin;
            _currentEANSize = Barcode.Properties.Settings.Default.eanSize;
            _currentEANReduce = Barcode.Properties.Settings.Default.eanReduce;
            _showChevron = Barcode.Properties.Settings.Default.sentinel;
            _EANFontSize = 10.0f;
            _addon = Barcode.Properties.Settings.Default.addon;
            // GS1 mode follows the stored code type. GetCode sets it again for both Code 128
            // variants.
            _gs1 = (_currentCode == CODE_128GS1);
            _requestCols = -1;
            _qrECC = QUALITY_M;
            // Aztec error correction starts at 23 and QR at QUALITY_M; neither is restored
            // from settings.
            _aztecECC = 23;
            _symbolsPerRow = Barcode.Properties.Settings.Default.databarSymbols;
            _databarSubType = Barcode.Properties.Settings.Default.databarSubtype;
        }
        /// <summary>
        /// Renders the current data as a Bitmap at the given resolution by creating the encoder for
        /// CurrentCode and calling its create method. Module width and height are saved first and
        /// restored before returning, so each size override below lasts only for this call. An
        /// unknown code type leaves the result null, and a null result gets no bounding box.
        /// </summary>
        public static Bitmap GetCode(float resolution)
        {
            Bitmap b = null;
            float width = _moduleWidth;
            float height = _moduleHeight;
            switch (_currentCode)
            {
                case CODE_EAN8:
                case CODE_EAN13:
                case CODE_ISBN10:
                case CODE_ISBN13:
                    // Example: _currentEANSize 2 picks 1.0, giving a width of 0.33. With
                    // _currentEANReduce 10 the height is 26 * 1.0 * 90 / 100 = 23.4. The reduction
                    // is a percentage taken off the height only.
                    _moduleWidth = eansizes[_currentEANSize] * 0.33f;
                    _moduleHeight = 26 * eansizes[_currentEANSize] * ((100 - _currentEANReduce) / 100);
                    CodeEAN ean = new CodeEAN();
                    b = ean.CodeEAN_createCode(resolution, _currentCode);
                    break;
                case CODE_UPCA:
                case CODE_UPCE:
                    // Same sizing as the EAN case above.
                    _moduleWidth = 0.33f * eansizes[_currentEANSize];
                    _moduleHeight = 26 * eansizes[_currentEANSize] * ((100 - _currentEANReduce) / 100);
                    CodeUPC upc = new CodeUPC();
                    b = upc.CodeUPC_createCode(resolution);
                    break;
                case CODE_39:
                    Code39 c39 = new Code39();
                    b = c39.Code39_createCode(resolution);
                    break;
                case CODE_PZN:
                    Code39 cpzn = new Code39();
                    b = cpzn.CodePZN_createCode(resolution);
                    break;
                case CODE_LAETUS:
                    Code39 claetus = new Code39();
                    b = claetus.CodeLaetus_createCode(resolution);
                    break;
                case CODE_128:
                    Code128 c128 = new Code128();
                    // _gs1 is the only difference between the two Code 128 cases. It is set before
                    // the encoder runs and stays set after GetCode returns.
                    _gs1 = false;
                    b = c128.Code128_createCode(resolution);
                    break;
                case CODE_128GS1:
                    Code128 gs1128 = new Code128();
                    _gs1 = true;
                    b = gs1128.Code128_createCode(resolution);
                    break;
                case CODE_25IL:
                    Code25IL il = new Code25IL();
                    b = il.Code25IL_createCode(resolution);
                    break;
                case CODE_ITF14:
                    Code25IL itf = new Code25IL();
                    b = itf.CodeITF14_createCode(resolution);
                    break;
                case CODE_25IND:
                    Code25IND ind = new Code25IND();
                    b = ind.Code25IND_createCode(resolution);
                    break;
                case CODE_CODABAR:
                    Codabar codabar = new Codabar();
                    b = codabar.Codabar_createCode(resolution);
                    break;
                case CODE_DATAMATRIX:
                    Datamatrix dm = new Datamatrix();
                    b = dm.DM_createCode(resolution);
                    break;
                case CODE_PDF417:
                    PDF417 pdf = new PDF417();
                    b = pdf.PD_createCode(resolution);
                    break;
                case CODE_QR:
                    QR qr = new QR();
                    b = qr.QR_createCode(resolution);
                    break;
                case CODE_AZTEC:
                    Aztec az = new Aztec();
                    b = az.AZ_createCode(resolution);
                    break;
                case CODE_DATABAR:
                    Databar db = new Databar();
                    // Each DataBar variant fixes the module height as a multiple of the module
                    // width before encoding. A subtype that matches no case leaves b null.
                    switch (_databarSubType)
                    {
                        case GS1_DB_OMNI:
                            _moduleHeight = 33 * _moduleWidth;
                            b = db.RSS14_createCode(resolution);
                            break;
                        case GS1_DB_STACKED_OMNI:
                            _moduleHeight = 33 * _moduleWidth;
                            b = db.RSS14STO_createCode(resolution);
                            break;
                        case GS1_DB_EXPANDED:
                            _moduleHeight = 34 * _moduleWidth;
                            // Any exception from the expanded encoders is swallowed and reported
                            // only as a null bitmap.
                            try
                            {
                                b = db.RSSEX_createCode(resolution);
                            }
                            catch
                            {
                                b = null;
                            }
                            break;
                        case GS1_DB_EXPANDED_STACKED:
                            _moduleHeight = 34 * _moduleWidth;
                            try
                            {
                                b = db.RSSEXST_createCode(resolution);
                            }
                            catch
                            {
                                b = null;
                            }
                            break;
                        case GS1_DB_TRUNCATED:
                            _moduleHeight = 13 * _moduleWidth;
                            b = db.RSS14_createCode(resolution);
                            break;
                        case GS1_DB_STACKED:
                            _moduleHeight = 13 * _moduleWidth;
                            b = db.RSS14ST_createCode(resolution);
                            break;
                        case GS1_DB_LIMITED:
                            _moduleHeight = 10 * _moduleWidth;
                            b = db.RSSLim_createCode(resolution);
                            break;
                    }
                    break;
            }
            if (BoundingBox && b != null)
            {
                doBoundingBox(b, resolution);
            }
            // Restore the caller's sizes, undoing the EAN, UPC and DataBar overrides above.
            _moduleWidth = width;
            _moduleHeight = height;
            return b;
        }

        /// <summary>
        /// Draws an L-shaped mark at each of the four corners of the bitmap. Resolution / 25.4
        /// turns millimetres into pixels, so at 300 dpi the 5 mm arm is about 59.06 px and the 0.3
        /// mm pen about 3.54 px. Width and height are reduced by 1 so that the right and bottom
        /// marks fall on the last pixel column and row.
        /// </summary>
        private static void
            doBoundingBox(Bitmap code, float resolution)
        {
            Graphics g = Graphics.FromImage(code);

            float arm = 5 * (resolution / 25.4f);
            float thickness = 0.3f * (resolution / 25.4f);
            float width = code.Width - 1;
            float height = code.Height - 1;
            Pen pen = new Pen(Color.Black, thickness);

            g.DrawLine(pen,
                         new PointF(0, arm),
                         new PointF(0, 0));
            g.DrawLine(pen,
                         new PointF(0, 0),
                         new PointF(arm, 0));

            g.DrawLine(pen,
                         new PointF(width, arm),
                         new PointF(width, 0));
            g.DrawLine(pen,
                         new PointF(width, 0),
                         new PointF(width - arm, 0));

            g.DrawLine(pen,
                         new PointF(width, height - arm),
                         new PointF(width, height));
            g.DrawLine(pen,
                         new PointF(width, height),
                         new PointF(width - arm, height));

            g.DrawLine(pen,
                         new PointF(0, height - arm),
                         new PointF(0, height));
            g.DrawLine(pen,
                         new PointF(0, height),
                         new PointF(arm, height));
            pen.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Draws Over near the top and Under near the bottom, each centred horizontally by its
        /// measured width, and repeats both in the vector output through VectorText with
        /// height_text as the font size. Empty strings are skipped, and a null Over or Under throws
        /// on Length.
        /// </summary>
        public static void
            doOverUnder(Graphics g, float width, float height, float resolution, float height_text)
        {
            // Example for the EAN/UPC branch: EANFontSize 10 with ModuleWidth 0.33 gives 10 * 1 *
            // 25.4 / 72 ≈ 3.53 world units, and doubling the module width doubles the text.
            Font font;
            // This test relies on the numeric order of the CODE_ constants: EAN8 through UPCE are
            // 1000 to 1005.
            // The size in points becomes millimetres in world units, which the drawing's millimetre
            // transform scales on GDI+ and libgdiplus alike.
            if (CurrentCode <= CODE_UPCE)
                font = new Font(HumanReadableFont, EANFontSize * (ModuleWidth / 0.33f) * 25.4f / 72, GraphicsUnit.World);
            else
                font = new Font(HumanReadableFont, HumanReadableSize * 25.4f / 72, GraphicsUnit.World);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            SolidBrush sb = new SolidBrush(Color.Black);
            if (Over.Length > 0)
            {
                SizeF sz = g.MeasureString(Over, font);
                // The top text starts half a text height below the top edge. The bottom text
                // starts 1.5 text heights above the bottom edge.
                float y = 0.5f * height_text;
                float x = (width - sz.Width) / 2;
                g.DrawString(Over, font, sb, new PointF(x, y));
                VectorText(Over, x, 1.5f, "Name", height_text);
            }
            if (Under.Length > 0)
            {
                SizeF sz = g.MeasureString(Under, font);
                float y = height - 1.5f * height_text;
                float x = (width - sz.Width) / 2;
                g.DrawString(Under, font, sb, new PointF(x, y));
                VectorText(Under, x, height - 1.5f * height_text, "Name", height_text);
            }
            sb.Dispose();
            font.Dispose();
        }

        public static void MakeEval(Bitmap b)
        {

        }

        /// <summary>
        /// Checks a key made of five strings. There must be exactly five, each five characters
        /// long. The characters of the fifth string, taken as digits, must have a nonzero sum, and
        /// that sum must equal the number in the first two characters of the third string. Example:
        /// a fifth part of 12345 sums to 15, so the third part must start with 15. Any exception,
        /// such as from a null array, a null element or a non-numeric prefix, gives false.
        /// </summary>
        public static bool
            Verify(string[] keys)
        {
            try
            {
                int sum = 0;
                if (keys.Length != 5)
                    return false;
                foreach (string s in keys)
                    if (s.Length != 5)
                        return false;
                for (int i = 0; i < 5; i++)
                    sum += keys[4][i] - '0';
                if (sum == 0)
                    return false;
                return (int.Parse(keys[2].Substring(0, 2)) == sum);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Fills a bar narrowed by half the reduction percentage, taken off its left side, so the
        /// right edge stays in place. Example: a width of 1 mm and reduction 10 give an offset of
        /// 0.05 and a width of 0.95, still ending at X + 1. The same rectangle goes to VectorBar,
        /// which needs VectorHeader to have run.
        /// </summary>
        public static void MakeBar(Graphics g, RectangleF rect, float reduction)
        {
            float x = rect.Width * (reduction / 200.0f);
            float width = (rect.Width - rect.Width * (reduction / 200.0f));
            RectangleF rect2 = new RectangleF();
            rect2.X = rect.X + x;
            rect2.Y = rect.Y;
            rect2.Width = width;
            rect2.Height = rect.Height;
            using (SolidBrush sb = new SolidBrush(Color.Black))
                g.FillRectangle(sb, rect2);
            VectorBar(rect2.Left, rect2.Top, rect2.Size.Width, rect2.Size.Height);
        }

        /// <summary>
        /// Like MakeBar, but shrinks both directions in proportion to the module's height-to-width
        /// ratio, so the bottom-right corner stays fixed. Example: a 1 x 2 rectangle with reduction
        /// 10 gives f = 2, offsets of 0.05 and 0.1, and a size of 0.95 x 1.9.
        /// </summary>
        public static void AddModule(Graphics g, RectangleF rect, float reduction)
        {
            float x = rect.Width * (reduction / 200.0f);
            float width = (rect.Width - rect.Width * (reduction / 200.0f));
            float f = rect.Height / rect.Width;
            float y = x * f;
            float height = width * f;
            RectangleF rect2 = new RectangleF();
            rect2.X = rect.X + x;
            rect2.Y = rect.Y + y;
            rect2.Width = width;
            rect2.Height = height;
            using (SolidBrush sb = new SolidBrush(Color.Black))
                g.FillRectangle(sb, rect2);
            VectorBar(rect2.Left, rect2.Top, rect2.Size.Width, rect2.Size.Height);
        }

        #region Vector_Format
        /// <summary>
        /// Empties the vector buffers. VectorHeader only appends, so calling this first keeps a new
        /// drawing from following the previous one.
        /// </summary>
        public static void
            VectorReset()
        {
            _eps = "";
            _svg = "";
            _xaml = "";
        }

        /// <summary>
        /// Starts both vector documents and records the symbol size used for later y flipping.
        /// Coordinates arrive in millimetres and become points through 72 / 25.4, and the EPS
        /// bounding box is padded by one point each way. Example: 0, 0, 50, 20 gives -1.0000
        /// -1.0000 142.7323 57.6929.
        /// </summary>
        public static void
            VectorHeader(float x, float y, float width, float height)
        {
            _eps = _eps + "%!PS-Adobe-2.0 EPSF-1.2" + "\r\n";
            _eps = _eps + "%%Creator: Dratara Vector Exporter .NET V5.1, http://www.dratara.com" + "\r\n";
            _eps = _eps + "%File generated programmatically - Do not modify!" + "\r\n";
            _eps = _eps + "%%BoundingBox: ";
            _bbHeight = height;
            _bbWidth = width;
            float x0, y0;
            float x1, y1;
            x0 = 72 * (x / 25.4f);
            y0 = 72 * (y / 25.4f);
            x1 = 72 * (width / 25.4f);
            y1 = 72 * (height / 25.4f);
            _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} {2:F4} {3:F4}\r\n", x0 - 1, y0 - 1, x1 + 1, y1 + 1);
            _eps = _eps + "%%EndComments" + "\r\n";
            // Short PostScript names used by every later EPS line: sl sets the line width, st
            // strokes, mo moves and rl draws relative.
            _eps = _eps + "/sl { setlinewidth } def" + "\r\n";
            _eps = _eps + "/st { stroke } def" + "\r\n";
            _eps = _eps + "/mo { moveto } def" + "\r\n";
            _eps = _eps + "/rl { rlineto } def" + "\r\n";

            // Builds a font called DrataraLatin: a copy of the human-readable font, named with its
            // spaces removed, whose Encoding is replaced by ISOLatin1Encoding. VectorText selects
            // it by this name.
            string eps_humanFont = HumanReadableFont.Replace(" ", "");
            _eps = _eps + "/DrataraLatin" + "\r\n";
            _eps = _eps + String.Format("    << /{0} findfont {{}} forall >>\r\n", eps_humanFont);
            _eps = _eps + "    begin" + "\r\n";
            _eps = _eps + "    /Encoding ISOLatin1Encoding 256 array copy def currentdict" + "\r\n";
            _eps = _eps + "    end" + "\r\n";
            _eps = _eps + "definefont pop" + "\r\n";


            _svg = _svg + "<?xml version=\"1.0\" standalone=\"no\"?>" + "\r\n";
            _svg = _svg + "<!DOCTYPE svg PUBLIC \"-//W3C//DTD SVG 1.1//EN\" \"http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd\">" + "\r\n";
            _svg = _svg + String.Format(_usCulture, "<svg width=\"{0:F4}mm\" height=\"{1:F4}mm\" version=\"1.1\" ", width, height);
            _svg = _svg + "xmlns=\"http://www.w3.org/2000/svg\">" + "\r\n";
            _svg = _svg + "  <desc>Dratara Vector Exporter .NET V5.0, http://www.dratara.com</desc>\r\n";
            // Every element added later sits inside this group and inherits black stroke and fill.
            // VectorFooter closes the group.
            _svg = _svg + String.Format("  <g stroke=\"black\" font-family=\"{0}\" fill=\"black\">\r\n", HumanReadableFont);
        }

        /// <summary>
        /// Writes one filled rectangle. In EPS it is a vertical line through the bar's horizontal
        /// centre, starting at its bottom edge, with a line width equal to the bar width. Example:
        /// x 10 and width 0.33 give xc = 72 * 10.165 / 25.4 ≈ 28.8142 points.
        /// </summary>
        public static void
            VectorBar(float x, float y, float width, float height)
        {
            float xc, yc;
            float x0, y0;
            // first move to center of bars
            xc = 72 * (x + (width / 2)) / 25.4f;
            yc = 72 * ((_bbHeight - height - y) / 25.4f);
            x0 = 72 * (width / 25.4f);
            y0 = 72 * (height / 25.4f);
            _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} mo 0 {2:F4} rl {3:F4} sl st\r\n", xc, yc, y0, x0);

            // correction for square modules
            float corr = (width == height) ? width / 25 : 0;

            _svg = _svg + String.Format(_usCulture, "    <rect x=\"{0:F4}mm\" y=\"{1:F4}mm\" width=\"{2:F4}mm\" height=\"{3:F4}mm\" ", x, y, width, height);
            _svg = _svg + String.Format(_usCulture, "stroke-width=\"{0:F4}mm\"/>\r\n", corr);
        }
        /// <summary>
        /// Outlines a rectangle. The EPS path starts at the bottom-left corner, goes up, right and
        /// down, closes, and is stroked with the stroke value converted to points. The SVG version
        /// is an unfilled rect with the stroke in millimetres.
        /// </summary>
        public static void
            VectorFrame(float x, float y, float width, float height, float stroke)
        {
            float xc, yc;
            float x0, y0;
            float s;
            xc = 72 * (x / 25.4f);
            yc = 72 * ((_bbHeight - height - y) / 25.4f);
            x0 = 72 * (width / 25.4f);
            y0 = 72 * (height / 25.4f);
            s = 72 * (stroke / 25.4f);
            _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} mo 0 {2:F4} rl {3:F4} 0 rl 0 -{4:F4} rl closepath {5:F4} sl st\r\n", xc, yc, y0, x0, y0, s);

            _svg = _svg + String.Format(_usCulture, "    <rect x=\"{0:F4}mm\" y=\"{1:F4}mm\" width=\"{2:F4}mm\" height=\"{3:F4}mm\" ", x, y, width, height);
            _svg = _svg + String.Format(_usCulture, "fill=\"none\" stroke-width=\"{0:F4}mm\"/>\r\n", stroke);
        }

        /// <summary>
        /// Places text with its top at y. EPS subtracts the font size when flipping y because
        /// PostScript positions text by its baseline, and SVG adds the font size to y for the same
        /// reason.
        /// </summary>
        public static void
            VectorText(string text, float x, float y, string fontname, float fontsize)
        {
            float xc, yc;
            float f;
            xc = 72 * (x / 25.4f);
            yc = 72 * ((_bbHeight - fontsize - y) / 25.4f);
            f = 72 * (fontsize / 25.4f);
            // Backslashes are escaped first so that the backslashes added before parentheses are
            // not doubled. Example: a(b) becomes a\(b\). A null text stays null, which
            // String.Format prints as empty.
            string psText = (text == null) ? null : text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            _eps = _eps + String.Format(_usCulture, "/DrataraLatin findfont {0:F4} scalefont setfont 0 setgray\r\n", f);
            _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} mo ({2}) show\r\n", xc, yc, psText);

            // HtmlEncode escapes markup characters such as < and & so the text cannot break the
            // SVG element.
            string a = System.Web.HttpUtility.HtmlEncode(text);
            _svg = _svg + String.Format(_usCulture, "    <text xml:space=\"preserve\" x=\"{0:F4}mm\" y=\"{1:F4}mm\" font-size=\"{2:F2}mm\" stroke=\"none\">", x, y + fontsize, fontsize);
            _svg = _svg + a;
            _svg = _svg + "</text>\r\n";
        }

        /// <summary>
        /// Finishes both documents and must be the last vector call. When BoundingBox is set, it
        /// adds corner marks with 5 mm arms and a 0.25 mm stroke, in points for EPS and in
        /// millimetres for SVG. The EPS marks are inset by half the line width.
        /// </summary>
        public static void
            VectorFooter()
        {
            float arm, stroke;

            if (BoundingBox)
            {
                arm = 5f * (72 / 25.4f);
                stroke = 0.25f;

                // EPS
                float top, right;
                float h;
                top = _bbHeight * (72 / 25.4f);
                right = _bbWidth * (72 / 25.4f);
                h = stroke * (72 / 25.4f);
                _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} mo 0 {2:F4} rl {3:F4} 0 rl {4:F4} sl st\r\n", h / 2, arm + h / 2, -arm, arm, h);
                _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} mo 0 {2:F4} rl {3:F4} 0 rl {4:F4} sl st\r\n", h / 2, top - (arm + h / 2), arm, arm, h);
                _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} mo {2:F4} 0 rl 0 {3:F4} rl {4:F4} sl st\r\n", right - (arm + h / 2), top - h / 2, arm, -arm, h);
                _eps = _eps + String.Format(_usCulture, "{0:F4} {1:F4} mo 0 {2:F4} rl {3:F4} 0 rl {4:F4} sl st\r\n", right - h / 2, arm, -(arm - h / 2), -arm, h);

            }

            // showpage ends the EPS page, so nothing may be appended after the footer.
            _eps = _eps + "showpage" + "\r\n";

            // SVG
            if (BoundingBox)
            {
                stroke = 0.25f;
                arm = 5f;
                // Two lines per corner, in the order top-left, top-right, bottom-left,
                // bottom-right, inset by the stroke width along the right and bottom edges.
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", 0, arm, 0, 0, stroke);
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", 0, 0, arm, 0, stroke);
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", _bbWidth - stroke, arm, _bbWidth - stroke, 0, stroke);
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", _bbWidth - stroke, 0, _bbWidth - arm, 0, stroke);
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", arm, _bbHeight - stroke, 0, _bbHeight - stroke, stroke);
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", 0, _bbHeight - stroke, 0, _bbHeight - arm, stroke);
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", _bbWidth - stroke, _bbHeight - arm, _bbWidth - stroke, _bbHeight - stroke / 2, stroke);
                _svg = _svg + String.Format(_usCulture, "    <line x1=\"{0:F4}mm\" y1=\"{1:F4}mm\" x2=\"{2:F4}mm\" y2=\"{3:F4}mm\" stroke-width=\"{4:F4}mm\"/>\r\n", _bbWidth - stroke, _bbHeight - stroke, _bbWidth - arm, _bbHeight - stroke, stroke);

            }

            _svg = _svg + "  </g>\r\n</svg>\r\n";
        }
        #endregion
    }
}
