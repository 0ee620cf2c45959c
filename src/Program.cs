/*
 * Runs the command-line tool. Init prepares Utility's static settings, and each argument then
 * overrides one of them through reflection. The evaluation flag is decided from the key file, and
 * GetCode draws the symbol. The symbol is written as EPS or SVG text or saved as a TIFF, PNG or
 * JPEG bitmap. The exit code is 0 for success or a save-only run, 2 for a usage error and 1 for
 * any thrown exception.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Dratara.Reference
{
    /// <summary>
    /// The start: Barcode.exe [save] [Name=value ...] OUTFILE. Each Name=value sets Utility's public
    /// static property of that name; a value that names one of Utility's constants stands for it.
    /// </summary>
    internal static class Program
    {
        public static int Main(string[] args)
        {
            // Init runs before the arguments are read, so every Name=value overrides what Init set
            // up.
            Utility.Init();
            bool save = false;
            string outfile = null;
            try
            {
                foreach (string arg in args)
                {
                    int eq = arg.IndexOf('=');
                    if (arg == "save") { save = true; continue; }
                    // A bare argument is taken as the output path; if several are given, the last
                    // one wins.
                    if (eq < 0) { outfile = arg; continue; }
                    PropertyInfo p = typeof(Utility).GetProperty(arg.Substring(0, eq), BindingFlags.Public | BindingFlags.Static);
                    // Read-only properties are refused the same way as unknown names, but any
                    // arguments before this one have already been applied.
                    if (p == null || !p.CanWrite)
                    {
                        Console.Error.WriteLine("Unknown name: " + arg.Substring(0, eq));
                        return 2;
                    }
                    string value = arg.Substring(eq + 1);
                    FieldInfo c = typeof(Utility).GetField(value, BindingFlags.Public | BindingFlags.Static);
                    // A value naming a constant is used as that constant, so
                    // "OutputFormat=FORMAT_SVG" works. Any other value is converted with the
                    // invariant culture, so "ModuleWidth=0.5" parses the same in every locale; a
                    // bad value throws and ends in exit code 1.
                    p.SetValue(null, c != null && c.IsLiteral ? c.GetValue(null) : Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture));
                }
                // After the arguments, so that no Name=value sets it.
                Utility.Eval = !File.Exists(Utility.Storage) || !Utility.Verify(File.ReadAllText(Utility.Storage).Trim().Split('-'));
                // Saving comes after the arguments, so the saved defaults include them.
                if (save) Utility.SaveDefaults();
                if (outfile == null)
                {
                    if (save) return 0;
                    Console.Error.WriteLine("usage: Barcode.exe [save] [Name=value ...] OUTFILE");
                    return 2;
                }
                Bitmap b = Utility.GetCode(Utility.OutputResolution);
                if (b == null) throw new ArgumentException("The data cannot be encoded in this code type.");
                if (Utility.Eval) Utility.MakeEval(b);
                // EPS and SVG are written from the text copies that GetCode leaves in Utility.
                // Bitmap formats index the array by OutputFormat - FORMAT_TIFF, so FORMAT_TIFF + 1
                // saves a PNG.
                if (Utility.OutputFormat == Utility.FORMAT_EPS) File.WriteAllText(outfile, Utility.EPS);
                else if (Utility.OutputFormat == Utility.FORMAT_SVG) File.WriteAllText(outfile, Utility.SVG);
                else b.Save(outfile, new[] { ImageFormat.Tiff, ImageFormat.Png, ImageFormat.Jpeg }[Utility.OutputFormat - Utility.FORMAT_TIFF]);
                return 0;
            }
            catch (Exception e)
            {
                // Exceptions thrown inside a property setter reach here wrapped by reflection, so
                // the inner message is printed when there is one.
                Console.Error.WriteLine((e.InnerException ?? e).Message);
                return 1;
            }
        }
    }
}
