using System;
using System.Globalization;
using AlneTra.Fonts;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    /// <summary>
    /// Bookmark glyph of the icon font: filled when the bound value is true, outlined otherwise.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BooleanToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? NebulaIconFont.BookmarkFill : NebulaIconFont.Bookmark_Line;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
