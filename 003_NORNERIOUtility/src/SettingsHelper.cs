using System;
using System.IO;

namespace NORNERIO.Utility
{
    /// <summary>
    /// Settings live in the running program's own folder.
    /// </summary>
    public static class SettingsHelper
    {
        public static string GetSettingsFolderPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetSettingsFilePath(string fileName)
        {
            return Path.Combine(GetSettingsFolderPath(), fileName);
        }
    }
}
