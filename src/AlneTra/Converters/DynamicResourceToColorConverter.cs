using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    /// <summary>
    /// Reads the colour that a DynamicResource (or a plain key) names from the application's
    /// resources, for places that need the colour itself rather than a reference to it.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class DynamicResourceToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value is DynamicResource resource ? resource.Key : value?.ToString();

            if (key != null && Application.Current != null && Application.Current.Resources.TryGetValue(key, out var color) && color is Color c)
                return c;

            return Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
