using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELRIREN.Converters
{
    /// <summary>
    /// Turns an event's arguments into the command parameter: the tapped item or the new text.
    /// </summary>
    public class EventArgsToCommandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ItemTappedEventArgs tapped:
                    return tapped.Item;
                case TextChangedEventArgs changed:
                    return changed.NewTextValue;
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
