/*
 * Fills a resource dictionary with icon glyph strings and control styles; styles pull earlier
 * entries through a lookup that checks this dictionary first, then the application's resources.
 */
using System.Collections.Generic;
using AlneTra.Controls;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Views.Settings {
	public partial class Styles : ResourceDictionary {

		/// <summary>
		/// Entry order matters: "Transparent" and "SfButtonStyle" must be added before the styles
		/// that look them up, and "FontIcons" and "Montserrat-Medium" must already exist in
		/// application resources, or the lookup throws.
		/// </summary>
		private void InitializeComponent() {
			this.Add("Transparent", Color.Transparent);
			this.Add("Account", "\uE70E");
			this.Add("Activity", "\uE700");
			this.Add("Available", "\uE720");
			this.Add("Back", "\uE709");
			this.Add("Bell", "\uE700");
			this.Add("Edit", "\uE727");
			this.Add("ClearBookmark", "\uE734");
			this.Add("Help", "\uE72C");
			this.Add("Home", "\uE706");
			this.Add("Interests", "\uE701");
			this.Add("Mail", "\uE725");
			this.Add("Next", "\uE71A");
			this.Add("Notification", "\uE700");
			this.Add("Profile", "\uE70E");
			this.Add("Search", "\uE705");
			this.Add("Share", "\uE704");
			this.Add("VoiceCall", "\uE71C");

			var profileBorderStyle = new Style(typeof(SfBorder)) {
				Setters = {
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = SfBorder.BorderWidthProperty, Value = 0d },
					new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(24) }
				}
			};
			this.Add("ProfileBorderStyle", profileBorderStyle);

			var profileButtonStyle = new Style(typeof(SfButton)) {
				Setters = {
					new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("FontIcons") },
					new Setter { Property = SfButton.FontSizeProperty, Value = 14d },
					new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
					new Setter { Property = SfButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = SfButton.BorderWidthProperty, Value = 0d },
					new Setter { Property = SfButton.BackgroundColorProperty, Value = new DynamicResource("Gray-White") },
					new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4) }
				}
			};
			this.Add("ProfileButtonStyle", profileButtonStyle);

			var profileIconLabelStyle = new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = View.MarginProperty, Value = new Thickness(16, 8) },
					new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-600") },
					new Setter { Property = Label.FontSizeProperty, Value = 18d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("FontIcons") }
				}
			};
			this.Add("ProfileIconLabelStyle", profileIconLabelStyle);

			var commonProfileIconLabelStyle = new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-600") },
					new Setter { Property = Label.FontSizeProperty, Value = 18d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("FontIcons") }
				}
			};
			this.Add("CommonProfileIconLabelStyle", commonProfileIconLabelStyle);

			var profileLabelStyle = new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("Montserrat-Medium") },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
					new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = View.MarginProperty, Value = new Thickness(16, 12) },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("Transparent") },
					new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.Android ? 1.5 : -1d },
					new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation },
					new Setter { Property = Label.MaxLinesProperty, Value = 2 }
				}
			};
			this.Add("ProfileLabelStyle", profileLabelStyle);

			var commonProfileLabelStyle = new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("Montserrat-Medium") },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
					new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
					new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.iOS ? -1d : 1.5 }
				}
			};
			this.Add("CommonProfileLabelStyle", commonProfileLabelStyle);

			var chatSearchEntryStyle = new Style(typeof(BorderlessEntry)) {
				Setters = {
					new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700") },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900") },
					new Setter { Property = Entry.FontSizeProperty, Value = 16d },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Entry.ReturnTypeProperty, Value = ReturnType.Done }
				}
			};
			this.Add("ChatSearchEntryStyle", chatSearchEntryStyle);

			var navigationBarButtonStyle = new Style(typeof(SfButton)) {
				Setters = {
					new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") },
					new Setter { Property = SfButton.FontSizeProperty, Value = 18d },
					new Setter { Property = VisualElement.WidthRequestProperty, Value = 38d },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 38d },
					new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4) },
					new Setter { Property = SfButton.PaddingProperty, Value = new Thickness(0) },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
					new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = SfButton.BorderWidthProperty, Value = 0d },
					new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("FontIcons") }
				}
			};
			this.Add("NavigationBarButtonStyle", navigationBarButtonStyle);

			var iconButtonStyle = new Style(typeof(SfButton)) {
				Setters = {
					new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") },
					new Setter { Property = SfButton.BackgroundColorProperty, Value = FindStaticResource("Transparent") },
					new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("FontIcons") },
					new Setter { Property = SfButton.FontSizeProperty, Value = 18d },
					new Setter { Property = SfButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
					new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d }
				}
			};
			this.Add("IconButtonStyle", iconButtonStyle);

			var iconLabelStyle = new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = View.MarginProperty, Value = new Thickness(16, 8) },
					new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-600") },
					new Setter { Property = Label.FontSizeProperty, Value = 18d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("FontIcons") }
				}
			};
			this.Add("IconLabelStyle", iconLabelStyle);

			var sfBorderStyle = new Style(typeof(SfBorder)) {
				Setters = {
					new Setter { Property = SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") },
					new Setter { Property = SfBorder.BorderColorProperty, Value = Color.Transparent },
					new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(25) },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
				}
			};
			this.Add("SfBorderStyle", sfBorderStyle);

			var labelStyle = new Style(typeof(Label)) {
				Setters = {
					new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("Montserrat-Medium") },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
					new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = View.MarginProperty, Value = new Thickness(16, 12) },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("Transparent") },
					new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.Android ? 1.5 : -1d },
					new Setter { Property = Label.MaxLinesProperty, Value = 2 }
				}
			};
			this.Add("LabelStyle", labelStyle);

			var separatorStyle = new Style(typeof(BoxView)) {
				Setters = {
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("Gray-200") }
				}
			};
			this.Add("SeparatorStyle", separatorStyle);

			var sfButtonStyle = new Style(typeof(SfButton)) {
				Setters = {
					new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-700") },
					new Setter { Property = SfButton.FontFamilyProperty, Value = "Montserrat-Regular" },
					new Setter { Property = SfButton.FontSizeProperty, Value = 16d }
				}
			};
			this.Add("SfButtonStyle", sfButtonStyle);

			var gradientStart = new SfGradientStop { Offset = 0 };
			((IDynamicResourceHandler)gradientStart).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
			var gradientEnd = new SfGradientStop { Offset = 1 };
			((IDynamicResourceHandler)gradientEnd).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");
			var roundButtonGradient = new SfLinearGradientBrush();
			roundButtonGradient.GradientStops.Add(gradientStart);
			roundButtonGradient.GradientStops.Add(gradientEnd);

			var roundButtonStyle = new Style(typeof(SfButton)) {
				BasedOn = (Style)FindStaticResource("SfButtonStyle"),
				Setters = {
					new Setter { Property = SfButton.BorderColorProperty, Value = new DynamicResource("Gray-300") },
					new Setter { Property = SfButton.BorderWidthProperty, Value = 1d },
					new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(22) },
					new Setter { Property = VisualElement.WidthRequestProperty, Value = 44d },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 44d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = SfButton.BackgroundGradientProperty, Value = roundButtonGradient }
				}
			};
			this.Add("RoundButtonStyle", roundButtonStyle);
		}

		private object FindStaticResource(string key) {
			if (this.TryGetValue(key, out object value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// A missing key throws instead of returning null, so the failure surfaces while the
			// styles are being built.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
