using System;
using System.Collections.Generic;
using System.Drawing;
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
            float th = TextSize(), top = MarginY + (Over.Length > 0 ? 2 * th : 0);
            float width = w + 2 * MarginX, height = top + h + MarginY + (Under.Length > 0 ? 2 * th : 0);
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
                    RectangleF m = new RectangleF(r.X + MarginX, r.Y + top, r.Width, r.Height);
                    if (modules) AddModule(g, m, Reduction); else MakeBar(g, m, Reduction);
                }
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                foreach (Tuple<string, float, float> t in texts)
                {
                    float x = MarginX + t.Item2 - g.MeasureString(t.Item1, big).Width / 200;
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
            List<Tuple<string, float, float>> texts = new List<Tuple<string, float, float>>();
            if (HumanReadable) texts.Add(Tuple.Create(text, w / 2, h + 0.2f * TextSize()));
            return DrawSymbol(resolution, w, h + (HumanReadable ? 1.4f * TextSize() : 0), bars, false, texts);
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
        /// Draws a 2D code: each dark module of every step-th row of the matrix, ModuleWidth wide and
        /// rowHeight high.
        /// </summary>
        public static Bitmap DrawMatrix(float resolution, BitMatrix m, int step, float rowHeight)
        {
            List<RectangleF> modules = new List<RectangleF>();
            for (int y = 0; y < m.Height; y += step)
                for (int x = 0; x < m.Width; x++)
                    if (m[x, y]) modules.Add(new RectangleF(x * ModuleWidth, y / step * rowHeight, ModuleWidth, rowHeight));
            return DrawSymbol(resolution, m.Width * ModuleWidth, m.Height / step * rowHeight, modules, true, new List<Tuple<string, float, float>>());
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
