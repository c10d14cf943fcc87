// Stand-in for Plugin.Settings (Xam.Plugins.Settings), which NuGet does not serve here:
// CrossSettings.Current keeps its values in a JSON file (MELLALIO_SETTINGS, else settings.json beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Strings only in this stub, while the library's ISettings also has typed overloads (bool,
    /// int, long, double, DateTime and others) with an optional file name.
    /// </summary>
    public interface ISettings
    {
        bool AddOrUpdateValue(string key, string value);
        string GetValueOrDefault(string key, string defaultValue);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings(Environment.GetEnvironmentVariable("MELLALIO_SETTINGS") ?? Path.Combine(AppContext.BaseDirectory, "settings.json"));

        private class FileSettings : ISettings
        {
            private readonly string path;
            private readonly object gate = new object();

            public FileSettings(string path) { this.path = path; }

            private Dictionary<string, string> Read()
            {
                return File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }

            public bool AddOrUpdateValue(string key, string value)
            {
                lock (gate)
                {
                    var values = Read();
                    values[key] = value;
                    File.WriteAllText(path, JsonConvert.SerializeObject(values));
                    return true;
                }
            }

            public string GetValueOrDefault(string key, string defaultValue)
            {
                lock (gate)
                {
                    return Read().TryGetValue(key, out var value) ? value : defaultValue;
                }
            }
        }
    }
}
