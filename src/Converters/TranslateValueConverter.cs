using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross.Converters;
using SELRIREN.Helpers;
using SELRIREN.Models;

namespace SELRIREN.Converters
{
    /// <summary>
    /// The "Translate" conversion of the pages' fluent bindings: turns a bound value into what the
    /// view shows; the parameter names the rule.
    /// </summary>
    public class TranslateValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (parameter as string)
            {
                case "VisibiltyBasedOnArrayCount":
                    return Count(value) > 0;
                case "InvisibiltyBasedOnArrayCount":
                    return Count(value) == 0;
                case "VisibiltyBasedOnString":
                    return !string.IsNullOrWhiteSpace(value as string);
                case "InvisibiltyBasedOnString":
                    return string.IsNullOrWhiteSpace(value?.ToString());
                case "VisibiltyBasedOnNull":
                    // Shown while nothing was found.
                    return value == null;
                case "ServiceFee":
                    // The fee rows and their items show the English fields; in Arabic these carry
                    // the Arabic texts.
                    if (!(value is IEnumerable<ServiceFee> fees) || !CultureSettings.IsArabic) return value;
                    return fees.Select(f => new ServiceFee
                    {
                        NameEn = f.NameAr,
                        NameAr = f.NameAr,
                        Items = f.Items?.Select(i => new FeeItem { Fee = i.Fee, NameEn = i.NameAr, NameAr = i.NameAr, DescEn = i.DescAr, DescAr = i.DescAr }).ToList()
                    }).ToList();
                default:
                    return value;
            }
        }

        private static int Count(object value)
        {
            if (value is int count) return count;
            if (value is ICollection collection) return collection.Count;
            return 0;
        }
    }
}
