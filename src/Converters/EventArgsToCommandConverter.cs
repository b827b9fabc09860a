using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELRIREN.Converters
{
    /// <summary>
    /// Turns an event's arguments into the value a command wants: the tapped item of a list, the
    /// new text of a text field; other values pass through.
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

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
