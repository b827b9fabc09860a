/*
 * Binding converter that turns a null source value into 0 and passes any other value through
 * unchanged.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace SELRIREN.Converters
{
    public class HeightRequestValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }

            return value;
        }
    }
}
