using System;
using System.Globalization;
using SELRIREN.Helpers;
using SELRIREN.Models;
using Xamarin.Forms;

namespace SELRIREN.Converters
{
    /// <summary>
    /// Picks the text of a bound item in the app's language, or stands in a value for a missing
    /// one; the parameter names the case.
    /// </summary>
    public class ValueTranslateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (parameter as string)
            {
                case "NullToString":
                    return value ?? "";
                case "OpenData":
                    var openData = value as OpenDataItem;
                    return openData == null ? null : CultureSettings.IsArabic ? openData.DocNameAR : openData.DocNameEN;
                case "Gallery_Videos":
                    var video = value as VideoItem;
                    return video == null ? null : CultureSettings.IsArabic ? video.Title_x0020_Arabic : video.Title;
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
