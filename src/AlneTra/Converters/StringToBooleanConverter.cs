/*
 * Binding converter that yields true only when the bound flag is false and the BorderlessEntry
 * passed as parameter holds text failing its ValidationRegex.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using AlneTra.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Converters
{
    [Preserve(AllMembers = true)]
    // ReSharper disable once ClassNeverInstantiated.Global
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once UnusedMember.Global
    public class StringToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(parameter is BorderlessEntry entry))
                return false;

            // A non-null value must be a boxed bool or the cast throws.
            var boolValue = (bool) value;

            // Result reduces to !value && !valid; e.g. false with text "a@b." fails the
            // trailing-dot rule, giving true.
            var conditionCheck = !boolValue && !CheckValidEmail(entry.Text, entry.ValidationRegex);

            return !boolValue && conditionCheck;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }

        [SuppressMessage("ReSharper", "ReplaceSubstringWithRangeIndexer")]
        private static bool CheckValidEmail(string email, string validationRegex)
        {
            // Empty text or no pattern counts as valid, so nothing is flagged.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(validationRegex))
                return true;

            var re = new Regex(validationRegex);

            return re.IsMatch(email) && !email.EndsWith(".");
        }
    }
}
