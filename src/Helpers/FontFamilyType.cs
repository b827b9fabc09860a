/*
 * Picks font family names for text: each getter checks the stored device culture for "ar" to
 * choose Arabic Kufi or Open Sans fonts, then the runtime platform to choose the name form that
 * platform expects. Nothing is cached, so a culture change made through CultureSettings shows up
 * on the next read.
 */
using Xamarin.Forms;

namespace SELRIREN.Helpers
{
    public class FontFamilyType
    {
        public static string FontName_Regular
        {
            get
            {
                // Every path of the switch below assigns a name, so this empty value is never
                // returned.
                string name = string.Empty;

                // Same substring test as CultureSettings.IsArabic, so any culture string
                // containing "ar" selects the Arabic fonts.
                if (CultureSettings.DeviceCulture.Contains("ar"))
                {
                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            {
                                // The Android form joins the font file name and the family name
                                // with "#", pointing at a font bundled with the app.
                                name = "DroidKufi-Regular.ttf#DroidKufi";
                                break;
                            }
                        case Device.iOS:
                            {
                                // iOS takes the font's name with no file part.
                                name = "DroidArabicKufi";
                                break;
                            }
                        // Any other platform falls back to the iOS name.
                        default:
                            {
                                name = "DroidArabicKufi";
                                break;
                            }
                    }
                }
                else
                {
                    // The non-Arabic branch mirrors the one above with Open Sans names.
                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            {
                                name = "OpenSans-Regular.ttf#OpenSans";
                                break;
                            }
                        case Device.iOS:
                            {
                                name = "OpenSans-Regular";
                                break;
                            }
                        default:
                            {
                                name = "OpenSans-Regular";
                                break;
                            }
                    }
                }

                return name;
            }
        }
        /// <summary>
        /// Same selection as FontName_Regular with the bold file and font names; keep both getters'
        /// cases in step when adding fonts or platforms.
        /// </summary>
        public static string FontName_Bold
        {
            get
            {
                string name = string.Empty;

                if (CultureSettings.DeviceCulture.Contains("ar"))
                {
                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            {
                                name = "DroidKufi-Bold.ttf#DroidKufi";
                                break;
                            }
                        case Device.iOS:
                            {
                                name = "DroidArabicKufi-Bold";
                                break;
                            }
                        default:
                            {
                                name = "DroidArabicKufi-Bold";
                                break;
                            }
                    }
                }
                else
                {
                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            {
                                name = "OpenSans-Bold.ttf#OpenSans";
                                break;
                            }
                        case Device.iOS:
                            {
                                name = "OpenSans-Bold";
                                break;
                            }
                        default:
                            {
                                name = "OpenSans-Bold";
                                break;
                            }
                    }
                }

                return name;
            }
        }
    }
}
