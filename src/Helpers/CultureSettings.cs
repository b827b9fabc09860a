/*
 * Stores the device culture string in persistent app settings and derives from it whether Arabic
 * text handling applies.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace SELRIREN.Helpers
{
    public static class CultureSettings
    {
        private const string DeviceCultureKey = "device_culture_key";
        static readonly string SettingsDefault = string.Empty;
        private static ISettings AppSettings => CrossSettings.Current;

        public static string DeviceCulture
        {
            get => AppSettings.GetValueOrDefault(DeviceCultureKey, SettingsDefault);
            set => AppSettings.AddOrUpdateValue(DeviceCultureKey, value);
        }

        public static bool IsArabic
        {
            // Substring test, so "ar-SA" gives true and the empty default gives false.
            get => DeviceCulture.Contains("ar");
        }

    }
}
