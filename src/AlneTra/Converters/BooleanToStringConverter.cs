/*
 * Value converter that turns a bool into one of two texts packed in the converter parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    /// <summary>
    /// Picks one of two texts given as the ConverterParameter "true text|false text".
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BooleanToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, "Yes|No" gives "Yes" for true and "No" for false. A parameter without
            // "|" gives its text for true and an empty string for false, and a non-bool value
            // counts as false.
            var texts = (parameter?.ToString() ?? string.Empty).Split('|');
            var isTrue = value is bool b && b;

            if (isTrue)
                return texts[0];

            return texts.Length > 1 ? texts[1] : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
