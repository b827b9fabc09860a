// Replacement of the Xam.Plugins.Settings package (not served here): string settings kept in a
// file, so they persist across a restart. The file is SELRIREN_SETTINGS, else settings.txt in the
// user's application-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        static string Path => Environment.GetEnvironmentVariable("SELRIREN_SETTINGS") is string path && path.Length > 0 ? path
            : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "selriren", "settings.txt");

        static Dictionary<string, string> Read() => File.Exists(Path)
            ? File.ReadAllLines(Path).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => Uri.UnescapeDataString(l.Substring(l.IndexOf('=') + 1)))
            : new Dictionary<string, string>();

        /// <summary>
        /// fileName is ignored, so every call shares one file; Xam.Plugins.Settings keeps each
        /// fileName as a separate store.
        /// </summary>
        public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
        {
            lock (this) return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            lock (this)
            {
                var all = Read();
                all[key] = value;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
                File.WriteAllLines(Path, all.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? "")));
                return true;
            }
        }
    }
}
