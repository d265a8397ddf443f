/*
 * Label that shows an icon glyph: setting IconName looks up the matching constant on
 * NebulaIconFont and puts it in Text, while the constructor applies the icon font and text color
 * from application resources.
 */
using System.Diagnostics.CodeAnalysis;
using AlneTra.Fonts;
using Xamarin.Forms;

namespace AlneTra.Controls
{
    public class IconLabel : Label
    {
        public static readonly BindableProperty IconNameProperty = BindableProperty.Create("IconName", typeof(IconFontEnum), typeof(IconLabel), IconFontEnum.None, BindingMode.TwoWay, null, IconNameChanging);

        /// <summary>
        /// Reflection finds the NebulaIconFont field named like the enum member, so None reads
        /// field None; a member with no such field throws, and the callback fires only when the
        /// value changes.
        /// </summary>
        private static void IconNameChanging(BindableObject bindable, object oldValue, object newValue)
        {
            ((IconLabel)bindable).Text = (string)typeof(NebulaIconFont).GetField(((IconFontEnum)newValue).ToString()).GetRawConstantValue();
        }

        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
        public IconFontEnum IconName
        {
            get => (IconFontEnum)GetValue(IconNameProperty);

            set => SetValue(IconNameProperty, value);
        }

        public IconLabel()
        {
            // Needs Application.Current to be set; a missing resource leaves the Label default.
            if (Application.Current.Resources.TryGetValue("NebulaFontIcons", out var nebulaFontIconsObject))
            {
                FontFamily = (string)(OnPlatform<string>)nebulaFontIconsObject;
            }

            if (Application.Current.Resources.TryGetValue("PrimaryTextColor", out var colorObject))
            {
                TextColor = (Xamarin.Forms.Color)colorObject;
            }
        }
    }
}
