/*
 * Turns enum values into display text. Convert looks up the enum member's name in the localization
 * table, and ConvertBack returns its input unchanged. GetDescription reads a member's
 * DescriptionAttribute and falls back to its name.
 */
using static AlneTra.NApp;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    public class EnumToLocalizeConverted : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-enum value throws InvalidCastException, and null throws
            // NullReferenceException.
            return Localization.L(((Enum)value).ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public static string GetDescription(Enum en)
        {
            // A combined flags value such as "A, B" matches no single member, so the plain name is
            // returned.
            MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }

            return en.ToString();
        }
    }
}
