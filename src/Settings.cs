/*
 * Holds the user-scoped defaults kept in the user's configuration file. The single shared instance
 * is exposed through Default. Each property reads and writes the settings store under its own
 * name, and the store converts the DefaultSettingValue string to the property's type when nothing
 * has been saved yet. The tests call Reset on Default to put these values back after a save.
 */
using System.Configuration;

namespace Barcode.Properties
{
    /// <summary>
    /// The saved defaults that Utility.SaveDefaults writes and Utility.ResetToDefaults reads; Save()
    /// keeps them in the user's configuration file between runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from different threads go
        /// through one lock.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Each indexer key must match the property name exactly, because the settings store looks
        /// values up by the name of the property that carries the attributes.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1006")]
        public int codeType { get { return (int)this["codeType"]; } set { this["codeType"] = value; } }
        [UserScopedSetting, DefaultSettingValue("12345678")]
        public string dataToEncode { get { return (string)this["dataToEncode"]; } set { this["dataToEncode"] = value; } }
        /// <summary>
        /// A float default like "0.33" is parsed when first read; it is the module width the
        /// DataBar height test relies on.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.33")]
        public float moduleWidth { get { return (float)this["moduleWidth"]; } set { this["moduleWidth"] = value; } }
        [UserScopedSetting, DefaultSettingValue("15")]
        public float moduleHeight { get { return (float)this["moduleHeight"]; } set { this["moduleHeight"] = value; } }
        [UserScopedSetting, DefaultSettingValue("3")]
        public float ratio { get { return (float)this["ratio"]; } set { this["ratio"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool humanReadable { get { return (bool)this["humanReadable"]; } set { this["humanReadable"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Arial")]
        public string humanReadableFont { get { return (string)this["humanReadableFont"]; } set { this["humanReadableFont"] = value; } }
        [UserScopedSetting, DefaultSettingValue("10")]
        public float humanReadableSize { get { return (float)this["humanReadableSize"]; } set { this["humanReadableSize"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public float reduction { get { return (float)this["reduction"]; } set { this["reduction"] = value; } }
        /// <summary>
        /// A margin of 5 and a text size of 10 are the values behind the expected bitmap height in
        /// the DataBar tests.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("5")]
        public float margin { get { return (float)this["margin"]; } set { this["margin"] = value; } }
        [UserScopedSetting, DefaultSettingValue("2")]
        public int eanSize { get { return (int)this["eanSize"]; } set { this["eanSize"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public float eanReduce { get { return (float)this["eanReduce"]; } set { this["eanReduce"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool sentinel { get { return (bool)this["sentinel"]; } set { this["sentinel"] = value; } }
        /// <summary>
        /// Strings with an empty default are stored as such, with no conversion needed.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string addon { get { return (string)this["addon"]; } set { this["addon"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checksum { get { return (bool)this["checksum"]; } set { this["checksum"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool boundingBox { get { return (bool)this["boundingBox"]; } set { this["boundingBox"] = value; } }
        /// <summary>
        /// The int defaults here are plain numbers stored as given; the meaning of each value comes
        /// from Utility's code constants, not from this class.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("3")]
        public int outputFormat { get { return (int)this["outputFormat"]; } set { this["outputFormat"] = value; } }
        [UserScopedSetting, DefaultSettingValue("300")]
        public int outputResolution { get { return (int)this["outputResolution"]; } set { this["outputResolution"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool exportFilenames { get { return (bool)this["exportFilenames"]; } set { this["exportFilenames"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int databarSubtype { get { return (int)this["databarSubtype"]; } set { this["databarSubtype"] = value; } }
        [UserScopedSetting, DefaultSettingValue("4")]
        public int databarSymbols { get { return (int)this["databarSymbols"]; } set { this["databarSymbols"] = value; } }
    }
}
