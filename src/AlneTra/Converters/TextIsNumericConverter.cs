/*
 * A one-way value converter that turns bound text into a bool; ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    /// <summary>
    /// True when the bound text is non-empty and made of digits only.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TextIsNumericConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // Only '0' to '9' count, so "042" gives true while "-42", "4.2" and non-string values
            // give false.
            return !string.IsNullOrEmpty(text) && text.All(c => c >= '0' && c <= '9');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding would throw here when the target value is written back.
            throw new NotSupportedException();
        }
    }
}
