using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    /// <summary>
    /// True while the bound text is empty or only blanks (e.g. to show a "required" mark).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class EntryIsEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
