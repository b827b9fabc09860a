// Replacement of the Plugin.Multilingual package (not served here): the current UI culture, the
// device's culture and the list of neutral cultures.
using System.Globalization;
using System.Threading;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; set; }
        CultureInfo DeviceCultureInfo { get; }
        CultureInfo[] CultureInfoList { get; }
        CultureInfo[] NeutralCultureInfoList { get; }
    }

    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new Multilingual();
    }

    class Multilingual : IMultilingual
    {
        CultureInfo _current = CultureInfo.CurrentUICulture;

        public CultureInfo CurrentCultureInfo
        {
            get => _current;
            set
            {
                _current = value;
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }

        /// <summary>
        /// This is the culture the OS was installed with; the plugin reads the phone's current
        /// locale setting instead.
        /// </summary>
        public CultureInfo DeviceCultureInfo => CultureInfo.InstalledUICulture;
        public CultureInfo[] CultureInfoList => CultureInfo.GetCultures(CultureTypes.AllCultures);
        public CultureInfo[] NeutralCultureInfoList => CultureInfo.GetCultures(CultureTypes.NeutralCultures);
    }
}
