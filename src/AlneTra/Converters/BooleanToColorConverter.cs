using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    /// <summary>
    /// Turns a bool into a theme colour. The ConverterParameter picks the pair:
    /// 3 = border of an input (focused: PrimaryColor, else Gray-300),
    /// 5 = amount of a transaction (gain: Green, spending: Red).
    /// Without a parameter the input-border pair is used.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isTrue = value is bool b && b;

            switch (parameter?.ToString())
            {
                case "5":
                    return GetColor(isTrue ? "Green" : "Red");
                default:
                    return GetColor(isTrue ? "PrimaryColor" : "Gray-300");
            }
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
