/*
 * Converter that inverts a bool for bindings; ConvertBack passes the value through unchanged.
 */
using System;
using Xamarin.Forms;

namespace AlneTra.Converters
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value throws when unboxed.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
