using System;
using System.IO;
using Newtonsoft.Json;

namespace quadaNix.Common
{
    /// <summary>Reads the package and UI settings that ship beside the program.</summary>
    public static class ConfigHelper
    {
        public static PackageInfo PackageInfoData { get; private set; }

        /// <summary>Reads PackageInfo.json; with no such file PackageInfoData is null.</summary>
        public static void ReadPackageInfoData()
        {
            PackageInfoData = Read<PackageInfo>("PackageInfo.json");
        }

        /// <summary>Reads UIConfig.json; null when there is none.</summary>
        public static UIConfig LoadUIConfigData()
        {
            return Read<UIConfig>("UIConfig.json");
        }

        private static T Read<T>(string fileName) where T : class
        {
            string path = Path.Combine(AppContext.BaseDirectory, fileName);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
        }
    }

    public class PackageInfo
    {
        public LogoInfo logo { get; set; }
        public Enum_Language defaultLanguage { get; set; }
    }

    public class LogoInfo
    {
        /// <summary>Base64 of the window icon image.</summary>
        public string iconData { get; set; }
        /// <summary>Base64 of the logo image.</summary>
        public string logoData { get; set; }
        public double height { get; set; }
        public double margin_top { get; set; }
    }

    /// <summary>The user interface settings of a package.</summary>
    public class UIConfig
    {
    }
}
