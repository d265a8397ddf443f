using System;
using System.Globalization;
using System.Text.RegularExpressions;
using AlneTra.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    /// <summary>
    /// Border colour of an input: Red once the entry (the ConverterParameter) has lost focus with
    /// text that fails its ValidationRegex, PrimaryColor while focused, else the page variant's
    /// resting colour.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ErrorValidationColorConverter : IValueConverter
    {
        /// <summary>
        /// Layout variant of the page: 1 draws a grey border at rest, other variants none.
        /// </summary>
        public int PageVariantParameter { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isFocused = value is bool b && b;

            if (isFocused)
                return GetColor("PrimaryColor");

            if (parameter is BorderlessEntry entry && !string.IsNullOrEmpty(entry.Text) && !string.IsNullOrEmpty(entry.ValidationRegex)
                && !Regex.IsMatch(entry.Text, entry.ValidationRegex))
                return GetColor("Red");

            return PageVariantParameter == 1 ? GetColor("Gray-300") : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static Color GetColor(string key)
        {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var color) && color is Color c)
                return c;

            return Color.Default;
        }
    }
}
