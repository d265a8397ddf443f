/*
 * Fills this dictionary with named icon glyphs and control styles; fonts are looked up once at
 * build, colours stay dynamic.
 */
using Sharpnado.Shadows;
using Syncfusion.XForms.Graphics;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.QR
{
    public partial class Styles : ResourceDictionary
    {
        /// <summary>
        /// The FontIcons and Montserrat-Medium fonts must already be in
        /// Application.Current.Resources, or the lookup throws.
        /// </summary>
        private void InitializeComponent()
        {
            Add("Transparent", Color.Transparent);

            #region Icons
            Add("Account", "\uE70E");
            Add("Activity", "\uE700");
            Add("Available", "\uE720");
            Add("Back", "\uE709");
            Add("Bell", "\uE700");
            Add("Edit", "\uE727");
            Add("ClearBookmark", "\uE734");
            Add("Help", "\uE72C");
            Add("Home", "\uE706");
            Add("Interests", "\uE701");
            Add("Mail", "\uE725");
            Add("Next", "\uE71A");
            Add("Notification", "\uE700");
            Add("Profile", "\uE70E");
            Add("Search", "\uE705");
            Add("Share", "\uE704");
            Add("VoiceCall", "\uE71C");
            #endregion

            #region Profile Style
            Style ProfileBorderStyle = new Style(typeof(Syncfusion.XForms.Border.SfBorder))
            {
                Setters =
                {
                    new Setter{Property=Syncfusion.XForms.Border.SfBorder.HorizontalOptionsProperty, Value=LayoutOptions.Center},
                    new Setter{Property=Syncfusion.XForms.Border.SfBorder.VerticalOptionsProperty, Value=LayoutOptions.Center},
                    new Setter{Property=Syncfusion.XForms.Border.SfBorder.BorderWidthProperty, Value=0d},
                    new Setter{Property=Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, Value = new Thickness(24)}
                }
            };
            Add("ProfileBorderStyle", ProfileBorderStyle);

            Style ProfileButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                Setters =
                {
                    new Setter{Property=Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty, Value=Application.Current.Resources["FontIcons"]},
                    new Setter{Property=Syncfusion.XForms.Buttons.SfButton.FontSizeProperty, Value=14d },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter{Property=Syncfusion.XForms.Buttons.SfButton.HorizontalOptionsProperty, Value=LayoutOptions.Fill},
                    new Setter{Property=Syncfusion.XForms.Buttons.SfButton.HorizontalTextAlignmentProperty, Value= TextAlignment.Center},
                    new Setter{Property=Syncfusion.XForms.Buttons.SfButton.BorderWidthProperty, Value=0d},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, Value = new DynamicResource("Gray-White") },
                    new Setter { Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, Value = new Thickness(4) },
                }
            };
            Add("ProfileButtonStyle", ProfileButtonStyle);

            Style ProfileIconLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(16, 8) },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-600") },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["FontIcons"]},
                }
            };
            Add("ProfileIconLabelStyle", ProfileIconLabelStyle);

            Style CommonProfileIconLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(16, 8) },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-600") },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["FontIcons"]},
                }
            };
            Add("CommonProfileIconLabelStyle", CommonProfileIconLabelStyle);

            Style ProfileLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["Montserrat-Medium"] },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(16, 12)},
                    new Setter { Property = Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.Android ? 1.5 : -1},
                    new Setter { Property = Label.LineBreakModeProperty, Value =  LineBreakMode.TailTruncation},
                    new Setter { Property = Label.MaxLinesProperty, Value =  2}
                }
            };
            Add("ProfileLabelStyle", ProfileLabelStyle);

            Style CommonProfileLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["Montserrat-Medium"] },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start},
                    new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.iOS ? -1 : 1.5},
                }
            };
            Add("CommonProfileLabelStyle", CommonProfileLabelStyle);

            Style ChatSearchEntryStyle = new Style(typeof(AlneTra.Controls.BorderlessEntry))
            {
                Setters =
                {
                    new Setter { Property = AlneTra.Controls.BorderlessEntry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700")},
                    new Setter { Property = AlneTra.Controls.BorderlessEntry.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = AlneTra.Controls.BorderlessEntry.TextColorProperty, Value = new DynamicResource("Gray-900")},
                    new Setter { Property = AlneTra.Controls.BorderlessEntry.FontSizeProperty, Value=16d },
                    new Setter { Property = AlneTra.Controls.BorderlessEntry.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = AlneTra.Controls.BorderlessEntry.ReturnTypeProperty, Value = ReturnType.Done},
                }
            };
            Add("ChatSearchEntryStyle", ChatSearchEntryStyle);
            #endregion

            #region Common Profile

            Style NavigationBarButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                Setters =
                {
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontSizeProperty, Value = 18d },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.WidthRequestProperty, Value = 38d },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.HeightRequestProperty, Value = 38d },
                    new Setter { Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, Value = new Thickness(4) },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BorderWidthProperty, Value = 0d },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty, Value = Application.Current.Resources["FontIcons"]},
                }
            };
            Add("NavigationBarButtonStyle", NavigationBarButtonStyle);

            Style IconButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                Setters =
                {
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty, Value = Application.Current.Resources["FontIcons"]},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontSizeProperty, Value = 18d },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.HeightRequestProperty, Value = 40d},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.WidthRequestProperty, Value = 40d},
                }
            };
            Add("IconButtonStyle", IconButtonStyle);

            Style IconLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(16, 8) },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-600") },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["FontIcons"]},
                }
            };
            Add("IconLabelStyle", IconLabelStyle);

            Style SfBorderStyle = new Style(typeof(Syncfusion.XForms.Border.SfBorder))
            {
                Setters =
                {
                    new Setter { Property = Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") },
                    new Setter { Property = Syncfusion.XForms.Border.SfBorder.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, Value = new Thickness(25) },
                    new Setter { Property = Syncfusion.XForms.Border.SfBorder.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                }
            };
            Add("SfBorderStyle", SfBorderStyle);

            Style LabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["Montserrat-Medium"] },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(16, 12)},
                    new Setter { Property = Label.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.Android ? 1.5 : -1},
                    new Setter { Property = Label.LineBreakModeProperty, Value =  LineBreakMode.TailTruncation},
                    new Setter { Property = Label.MaxLinesProperty, Value =  2}
                }
            };
            Add("LabelStyle", LabelStyle);

            Style SeparatorStyle = new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter { Property = BoxView.HeightRequestProperty, Value = 1d},
                    new Setter { Property = BoxView.BackgroundColorProperty, Value = new DynamicResource("Gray-200")}
                }
            };
            Add("SeparatorStyle", SeparatorStyle);

            Style SfButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                Setters =
                {
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.TextColorProperty, Value = new DynamicResource("Gray-700")},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty, Value = "Montserrat-Regular"},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontSizeProperty, Value = 16d}
                }
            };
            Add("SfButtonStyle", SfButtonStyle);

            SfGradientStop primaryStop = new SfGradientStop { Offset = 0 };
            ((IDynamicResourceHandler)primaryStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
            SfGradientStop gradientStop = new SfGradientStop { Offset = 1 };
            ((IDynamicResourceHandler)gradientStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");

            Style RoundButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                BasedOn = SfButtonStyle,
                Setters =
                {
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BorderColorProperty, Value = new DynamicResource("Gray-300")},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BorderWidthProperty, Value = 1d},
                    new Setter { Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, Value = new Thickness(22)},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.WidthRequestProperty, Value = 44d},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.HeightRequestProperty, Value = 44d},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.VerticalOptionsProperty, Value = LayoutOptions.Center,},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.BackgroundGradientProperty, Value =
                    new SfLinearGradientBrush
                    {
                        GradientStops =
                        {
                            primaryStop,
                            gradientStop
                        }
                    }
                    }
                }
            };
            Add("RoundButtonStyle", RoundButtonStyle);

            #endregion
        }
    }
}
