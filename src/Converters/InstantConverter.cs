using System;
using System.Globalization;
using Plugin.Multilingual;
using SELRIREN.Helpers;
using Xamarin.Forms;

namespace SELRIREN.Converters
{
    /// <summary>
    /// One converter for the small view values the pages compute from a bound item; the parameter
    /// names the value wanted.
    /// </summary>
    public class InstantConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (parameter as string)
            {
                case "DateTimeFormat":
                    // SharePoint dates come as text; rows show the day, month and year in the app's language.
                    return DateTime.TryParse(value?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                        ? date.ToString("dd MMM yyyy", CrossMultilingual.Current.CurrentCultureInfo) : value;
                case "ListItemFrame":
                    return new Thickness(25, 5, 10, 5);
                case "ListItemCImgTranslationX":
                    // The round icon overlaps the card's leading edge, on the side the text starts.
                    return CultureSettings.IsArabic ? 25d : -25d;
                case "FaqItemAnswr":
                    return new Thickness(10, 0, 10, 5);
                case "FlowDirectionProperty":
                    return CultureSettings.IsArabic ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                case "RatingStarMargin":
                case "RatingSliderMargin":
                    return new Thickness(0, 0, 0, 0);
                case "RatingSliderColor":
                    return Color.FromHex("#762D49");
                case "Visibility":
                    return value is bool visible ? visible : value != null;
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
