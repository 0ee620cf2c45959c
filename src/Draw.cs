using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZXing;
using ZXing.Common;

namespace Dratara.Reference
{
    /// <summary>
    /// The drawing that every code class shares: the code classes only build their pattern.
    /// </summary>
    internal static partial class Utility
    {
        /// <summary>
        /// Size in millimetres of the human-readable text: EAN and UPC scale EANFontSize with the
        /// module width, as doOverUnder does; the others use HumanReadableSize.
        /// </summary>
        public static float TextSize()
        {
            return (CurrentCode <= CODE_UPCE ? EANFontSize * (ModuleWidth / 0.33f) : HumanReadableSize) * 25.4f / 72;
        }

        /// <summary>
        /// Draws a symbol on a new bitmap and into EPS and SVG: bars (2D modules when modules is set)
        /// and text lines centred on their x, all in millimetres from the top left corner of the
        /// symbol, which is w by h, inside the quiet zone and the room for Over and Under.
        /// </summary>
        public static Bitmap DrawSymbol(float resolution, float w, float h, List<RectangleF> bars, bool modules, List<Tuple<string, float, float>> texts)
        {
            float th = TextSize(), top = MarginY + (Over.Length > 0 ? 2 * th : 0), left = 0;
            // The symbol widens where a text line is wider than it.
            using (Bitmap one = new Bitmap(1, 1))
            using (Graphics m = Graphics.FromImage(one))
            using (Font big = new Font(HumanReadableFont, 100 * th, GraphicsUnit.World))
                foreach (Tuple<string, float, float> t in texts)
                {
                    float half = m.MeasureString(t.Item1, big).Width / 200;
                    left = Math.Max(left, half - t.Item2);
                    w = Math.Max(w, t.Item2 + half);
                }
            float x0 = MarginX + left, width = w + left + 2 * MarginX, height = top + h + MarginY + (Under.Length > 0 ? 2 * th : 0);
            Bitmap b = new Bitmap((int)Math.Ceiling(width * resolution / 25.4f), (int)Math.Ceiling(height * resolution / 25.4f));
            b.SetResolution(resolution, resolution);
            using (Graphics g = Graphics.FromImage(b))
            using (Font f = new Font(HumanReadableFont, th, GraphicsUnit.World), big = new Font(HumanReadableFont, 100 * th, GraphicsUnit.World))
            {
                g.Clear(Color.White);
                // Millimetres through the world transform rather than PageUnit, which libgdiplus
                // does not apply to text; text is measured large, as libgdiplus rounds the size.
                g.ScaleTransform(resolution / 25.4f, resolution / 25.4f);
                VectorReset();
                VectorHeader(0, 0, width, height);
                foreach (RectangleF r in bars)
                {
                    RectangleF m = new RectangleF(r.X + x0, r.Y + top, r.Width, r.Height);
                    if (modules) AddModule(g, m, Reduction); else MakeBar(g, m, Reduction);
                }
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                foreach (Tuple<string, float, float> t in texts)
                {
                    float x = x0 + t.Item2 - g.MeasureString(t.Item1, big).Width / 200;
                    g.DrawString(t.Item1, f, Brushes.Black, x, top + t.Item3);
                    VectorText(t.Item1, x, top + t.Item3, HumanReadableFont, th);
                }
                doOverUnder(g, width, height, resolution, th);
                VectorFooter();
            }
            return b;
        }

        /// <summary>
        /// Draws a linear code: its elements ModuleHeight high, inside bearer bars frame millimetres
        /// thick when frame is above 0, with the text centred under it when HumanReadable.
        /// </summary>
        public static Bitmap DrawLinear(float resolution, List<float> widths, string text, float frame)
        {
            List<RectangleF> bars = new List<RectangleF>();
            float x0 = frame > 0 ? frame + 10 * ModuleWidth : 0;
            float w = AddBars(bars, widths, x0, frame, ModuleHeight) + x0, h = ModuleHeight + 2 * frame;
            if (frame > 0)
                bars.AddRange(new[] { new RectangleF(0, 0, w, frame), new RectangleF(0, h - frame, w, frame), new RectangleF(0, 0, frame, h), new RectangleF(w - frame, 0, frame, h) });
            return DrawText(resolution, bars, w, h, text);
        }

        /// <summary>
        /// Draws bars that fill w by h millimetres, with the text centred under them when
        /// HumanReadable.
        /// </summary>
        public static Bitmap DrawText(float resolution, List<RectangleF> bars, float w, float h, string text)
        {
            List<Tuple<string, float, float>> texts = new List<Tuple<string, float, float>>();
            if (HumanReadable) texts.Add(Tuple.Create(text, w / 2, h + 0.2f * TextSize()));
            return DrawSymbol(resolution, w, h + (HumanReadable ? 1.4f * TextSize() : 0), bars, false, texts);
        }

        /// <summary>
        /// Draws an EAN or UPC symbol from its modules m: the digit groups (nLeft digits from module
        /// left, nRight from module right) are ModuleHeight high with their digits under them, the
        /// guard bars reach down into the digit row, lead and trail stand left and right of the
        /// symbol, above over it. Addon, 2 or 5 digits, is drawn 9 modules right of it.
        /// </summary>
        public static Bitmap DrawEAN(float resolution, bool[] m, string lead, string digits, string trail, int left, int nLeft, int right, int nRight, string above)
        {
            float X = ModuleWidth, H = ModuleHeight, th = TextSize(), y = above == null ? 0 : 1.2f * th, x0 = 7 * X;
            List<RectangleF> bars = new List<RectangleF>();
            List<Tuple<string, float, float>> texts = new List<Tuple<string, float, float>>();
            int[] cuts = { 0, left, left + 7 * nLeft, right, right + 7 * nRight, m.Length };
            for (int s = 0; s < 5; s++)
                AddBars(bars, Runs(m.Skip(cuts[s]).Take(cuts[s + 1] - cuts[s]).ToArray(), 0), x0 + cuts[s] * X, y, s % 2 == 1 ? H : H + th / 2);
            for (int i = 0; i < digits.Length; i++)
                texts.Add(Tuple.Create(digits.Substring(i, 1), x0 + ((i < nLeft ? left + 7 * i : right + 7 * (i - nLeft)) + 3.5f) * X, y + H));
            texts.Add(Tuple.Create(lead, x0 - 4 * X, y + H));
            texts.Add(Tuple.Create(trail, x0 + (m.Length + 4) * X, y + H));
            if (above != null) texts.Add(Tuple.Create(above, x0 + m.Length * X / 2, 0f));
            float w = x0 + m.Length * X + 7 * X;
            if (Addon.Length > 0)
            {
                if ((Addon.Length != 2 && Addon.Length != 5) || !ulong.TryParse(Addon, out ulong v))
                    throw new ArgumentException("The add-on has 2 or 5 digits.");
                // EAN-2 takes its parities from the value mod 4, EAN-5 from its weighted check digit.
                int sum = 0;
                for (int i = 0; i < Addon.Length; i++) sum += (Addon[i] - '0') * (i % 2 == 0 ? 3 : 9);
                int parity = Addon.Length == 2 ? (int)(v % 4) : new[] { 24, 20, 18, 17, 12, 6, 3, 10, 9, 5 }[sum % 10];
                int[] codeA = { 0x0D, 0x19, 0x13, 0x3D, 0x23, 0x31, 0x2F, 0x3B, 0x37, 0x0B };
                List<bool> a = new List<bool> { true, false, true, true };
                for (int i = 0; i < Addon.Length; i++)
                {
                    if (i > 0) a.AddRange(new[] { false, true });
                    int d = codeA[Addon[i] - '0'];
                    bool g = ((parity >> (Addon.Length - 1 - i)) & 1) == 1;
                    for (int j = 0; j < 7; j++) a.Add(g ? ((d >> j) & 1) == 0 : ((d >> (6 - j)) & 1) == 1);
                }
                float xa = w + 2 * X;
                AddBars(bars, Runs(a.ToArray(), 0), xa, y + 1.2f * th, H - 0.7f * th);
                texts.Add(Tuple.Create(Addon, xa + a.Count * X / 2, y));
                w = xa + (a.Count + 5) * X;
            }
            return DrawSymbol(resolution, w, y + H + 1.1f * th, bars, false, texts);
        }

        /// <summary>
        /// Adds the bars of a row of element widths in modules, bar first, from x at y, h high, and
        /// returns the x where the row ends.
        /// </summary>
        public static float AddBars(List<RectangleF> bars, IEnumerable<float> widths, float x, float y, float h)
        {
            bool dark = true;
            foreach (float e in widths)
            {
                if (dark && e > 0) bars.Add(new RectangleF(x, y, e * ModuleWidth, h));
                x += e * ModuleWidth;
                dark = !dark;
            }
            return x;
        }

        /// <summary>
        /// The run lengths of a row of modules, the first run dark (0 when the row starts light);
        /// with wide above 0, a run longer than one module is wide modules long.
        /// </summary>
        public static List<float> Runs(bool[] row, float wide)
        {
            List<float> runs = new List<float>();
            bool dark = true;
            int n = 0;
            foreach (bool m in row)
            {
                if (m != dark) { runs.Add(wide > 0 && n > 1 ? wide : n); dark = m; n = 0; }
                n++;
            }
            runs.Add(wide > 0 && n > 1 ? wide : n);
            return runs;
        }

        /// <summary>
        /// Encodes DataToEncode with a 2D writer, its ~ddd escapes expanded and its bytes taken as
        /// ISO-8859-1, and draws each dark module ModuleWidth wide and rowHeight high.
        /// </summary>
        public static Bitmap DrawMatrix(float resolution, Writer writer, BarcodeFormat format, Dictionary<EncodeHintType, object> hints, float rowHeight)
        {
            hints[EncodeHintType.CHARACTER_SET] = "ISO-8859-1";
            hints[EncodeHintType.MARGIN] = 0;
            BitMatrix m = writer.encode(System.Text.Encoding.GetEncoding(28591).GetString(processTilde(DataToEncode)), format, 0, 0, hints);
            List<RectangleF> modules = new List<RectangleF>();
            for (int y = 0; y < m.Height; y++)
                for (int x = 0; x < m.Width; x++)
                    if (m[x, y]) modules.Add(new RectangleF(x * ModuleWidth, y * rowHeight, ModuleWidth, rowHeight));
            return DrawSymbol(resolution, m.Width * ModuleWidth, m.Height * rowHeight, modules, true, new List<Tuple<string, float, float>>());
        }

        /// <summary>
        /// A GS1 element string, its AIs in parentheses, as symbol data: the parentheses are left out
        /// and fnc1 follows each field of variable length that is not last (the AIs whose first two
        /// digits are 00 to 04, 11 to 20, 31 to 36 or 41 have a predefined length).
        /// </summary>
        public static string Gs1Data(string s, string fnc1)
        {
            string r = "";
            bool predefined = true;
            foreach (string field in s.Split(new[] { '(' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!predefined) r += fnc1;
                int ai;
                predefined = int.TryParse(field.Substring(0, Math.Min(2, field.Length)), out ai) && (ai <= 4 || (ai >= 11 && ai <= 20) || (ai >= 31 && ai <= 36) || ai == 41);
                r += field.Replace(")", "");
            }
            return r;
        }
    }
}
