// Stand-in for Xam.Plugins.Settings (no NuGet here serves it): the app's key-value settings, kept in memory
// for the process, as the phone has no preferences store here.
using System.Collections.Concurrent;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    public class SettingsImplementation : ISettings
    {
        readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public string GetValueOrDefault(string key, string defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public bool AddOrUpdateValue(string key, string value)
        {
            values[key] = value;
            return true;
        }
    }
}
