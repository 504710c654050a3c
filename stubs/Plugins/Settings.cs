// Stand-in for Plugin.Settings (Xam.Plugins.Settings): a key-value store kept in a file of the
// app's data folder, so values outlive a restart. BELDAZO_DATA names that folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Has only the string, int, bool, double and DateTime overloads; the plugin's ISettings also
    /// has Remove, Clear and Contains.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        double GetValueOrDefault(string key, double defaultValue, string fileName = null);
        DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, double value, string fileName = null);
        bool AddOrUpdateValue(string key, DateTime value, string fileName = null);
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
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly object _lock = new object();

        /// <summary>
        /// One file per fileName (null: "settings"), one "key=value" line per entry, both escaped.
        /// </summary>
        static string PathOf(string fileName)
        {
            var folder = Environment.GetEnvironmentVariable("BELDAZO_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BeldaZo");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, (fileName ?? "settings") + ".txt");
        }

        Dictionary<string, string> Read(string fileName)
        {
            var path = PathOf(fileName);
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return File.ReadAllLines(path).Where(l => l.Contains("="))
                .Select(l => l.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
        }

        string Get(string key, string fileName)
        {
            lock (_lock)
                return Read(fileName).TryGetValue(key, out var value) ? value : null;
        }

        bool Set(string key, string value, string fileName)
        {
            lock (_lock)
            {
                var values = Read(fileName);
                values[key] = value ?? string.Empty;
                File.WriteAllLines(PathOf(fileName), values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
                return true;
            }
        }

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Get(key, fileName) ?? defaultValue;
        public int GetValueOrDefault(string key, int defaultValue, string fileName = null) => Get(key, fileName) is string s ? int.Parse(s, Inv) : defaultValue;
        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => Get(key, fileName) is string s ? bool.Parse(s) : defaultValue;
        public double GetValueOrDefault(string key, double defaultValue, string fileName = null) => Get(key, fileName) is string s ? double.Parse(s, Inv) : defaultValue;
        public DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null) => Get(key, fileName) is string s ? DateTime.Parse(s, Inv, DateTimeStyles.RoundtripKind) : defaultValue;
        public bool AddOrUpdateValue(string key, string value, string fileName = null) => Set(key, value, fileName);
        public bool AddOrUpdateValue(string key, int value, string fileName = null) => Set(key, value.ToString(Inv), fileName);
        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Set(key, value.ToString(), fileName);
        public bool AddOrUpdateValue(string key, double value, string fileName = null) => Set(key, value.ToString("R", Inv), fileName);
        public bool AddOrUpdateValue(string key, DateTime value, string fileName = null) => Set(key, value.ToString("o", Inv), fileName);
    }
}
