using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Collections.Generic;

namespace RalveVel.Clases
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// `of your other applications.
    /// </summary>
    public static class Settings
    {
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }


        public static string ServidorRemoto
        {
            get
            {
                // Yields the empty string until a value has been saved, so empty means no remote
                // server configured.
                return AppSettings.GetValueOrDefault("ServidorRemoto", SettingsDefault);
            }
            set
            {
                // Key must match the getter's exactly, or reads fall back to the default.
                AppSettings.AddOrUpdateValue("ServidorRemoto", value);
            }
        }

        private static readonly string SettingsDefault = string.Empty;


    }
}
