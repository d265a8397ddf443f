/*
 * Builds the shell's look and navigation in code rather than XAML. InitializeComponent sets the
 * flyout behaviour and registers a base style and the per-section styles derived from it. It then
 * adds four hidden routable items, a main flyout with four sections and a logout menu item.
 * FindStaticResource looks up shell resources first and then application ones, and CreateSection
 * and CreateIcon use it to build each section's style and icons. Styles must be in Resources
 * before CreateSection casts them. The Profile section's page is created at once, while the other
 * sections use templates.
 */
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Controls;
using AlneTra.Views;
using AlneTra.Views.Login;
using AlneTra.Views.Merchants;
using AlneTra.Views.Onboarding;
using AlneTra.Views.Splash;

namespace AlneTra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppShell : Xamarin.Forms.Shell
	{
		/// <summary>
		/// Its FlyoutDisplayOptions.AsMultipleItems makes each of its four sections a separate
		/// flyout entry rather than one grouped entry.
		/// </summary>
		private FlyoutItem mainPage;
		/// <summary>
		/// Created here; the profile constructor assigns its Command after InitializeComponent
		/// returns, so it must exist by then.
		/// </summary>
		private MenuItem LogoutMenu;

		private void InitializeComponent()
		{
			FlyoutHeaderBehavior = FlyoutHeaderBehavior.Fixed;
			FlyoutBehavior = FlyoutBehavior.Flyout;
			FlyoutVerticalScrollMode = ScrollMode.Disabled;
			SetDynamicResource(FlyoutBackgroundColorProperty, "NebulaMainColor");
			SetNavBarHasShadow(this, false);
			Title = "AlneTra";

			var baseStyle = new Style(typeof(Element));
			baseStyle.Setters.Add(new Setter { Property = Shell.BackgroundColorProperty, Value = FindStaticResource("PrimaryDarkenColor") });
			baseStyle.Setters.Add(new Setter { Property = Shell.ForegroundColorProperty, Value = Color.White });
			baseStyle.Setters.Add(new Setter { Property = Shell.TitleColorProperty, Value = FindStaticResource("Gray-White") });
			baseStyle.Setters.Add(new Setter { Property = Shell.DisabledColorProperty, Value = FindStaticResource("Gray-600") });
			baseStyle.Setters.Add(new Setter { Property = Shell.UnselectedColorProperty, Value = FindStaticResource("PrimaryLighterColor") });
			baseStyle.Setters.Add(new Setter { Property = Shell.TabBarBackgroundColorProperty, Value = Color.White });
			baseStyle.Setters.Add(new Setter { Property = Shell.TabBarTitleColorProperty, Value = FindStaticResource("PrimaryDarkenColor") });
			baseStyle.Setters.Add(new Setter { Property = Shell.TabBarUnselectedColorProperty, Value = FindStaticResource("PrimaryLighterColor") });
			Resources.Add("BaseStyle", baseStyle);

			var normalState = new VisualState { Name = "Normal" };
			normalState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
			var selectedState = new VisualState { Name = "Selected" };
			selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#99BEDF") });
			var commonStates = new VisualStateGroup { Name = "CommonStates" };
			commonStates.States.Add(normalState);
			commonStates.States.Add(selectedState);
			var flyoutItemStyle = new Style(typeof(Grid));
			flyoutItemStyle.Setters.Add(new Setter
			{
				Property = VisualStateManager.VisualStateGroupsProperty,
				Value = new VisualStateGroupList { commonStates }
			});
			Resources.Add("FloutItemStyle", flyoutItemStyle);

			Resources.Add(new Style(typeof(ShellItem)) { BasedOn = baseStyle });
			Resources.Add("DomesticShell", new Style(typeof(Element)) { BasedOn = baseStyle });
			Resources.Add("MonkeysShell", new Style(typeof(Element)) { BasedOn = baseStyle });
			Resources.Add("ElephantsShell", new Style(typeof(Element)) { BasedOn = baseStyle });
			Resources.Add("BearsShell", new Style(typeof(Element)) { BasedOn = baseStyle });
			Resources.Add("AboutShell", new Style(typeof(Element)) { BasedOn = baseStyle });

			ItemTemplate = CreateFlyoutItemTemplate();
			MenuItemTemplate = CreateItemTemplate();
			FlyoutHeader = new FlyoutHeader();

			Items.Add(CreateHiddenItem("loading", typeof(LoadingPage)));
			Items.Add(CreateHiddenItem("onboarding", typeof(OnBoardingAnimationPage)));
			Items.Add(CreateHiddenItem("RegistrationPopup", typeof(RegistrationPopupPage)));
			Items.Add(CreateHiddenItem("LoginPage", typeof(LoginPage)));

			mainPage = new FlyoutItem
			{
				Route = "main",
				Title = "Ana Sayfa",
				IsTabStop = false,
				FlyoutDisplayOptions = FlyoutDisplayOptions.AsMultipleItems
			};

			var home = CreateSection("home", "DomesticShell", "Ana Sayfa", "\uE808");
			home.ContentTemplate = new DataTemplate(typeof(ArticleCardPage));
			mainPage.Items.Add(home);

			var merchants = CreateSection("merchants", "MonkeysShell", "Mağazalar", "\uF290");
			merchants.ContentTemplate = new DataTemplate(typeof(MerchantImageMenu));
			mainPage.Items.Add(merchants);

			var beverage = CreateSection("beverage", "MonkeysShell", "Yeme - İçme", "\uF0F5");
			beverage.ContentTemplate = new DataTemplate(typeof(RestaurantPage));
			mainPage.Items.Add(beverage);

			var settings = CreateSection("settings", "BearsShell", "Profil", "\uF061");
			settings.Content = new SettingPage();
			mainPage.Items.Add(settings);

			Items.Add(mainPage);

			LogoutMenu = new MenuItem
			{
				StyleId = "Private",
				Text = "Çıkış"
			};
			LogoutMenu.Clicked += LogoutMenu_Clicked;
			Items.Add(LogoutMenu);
		}

		/// <summary>
		/// Callers cast the result to Style or OnPlatform&lt;string&gt;, so a resource of any other
		/// type fails with InvalidCastException at the call site.
		/// </summary>
		private object FindStaticResource(string key)
		{
			// A key defined on this shell wins; otherwise the application-wide resource is used,
			// and the indexer throws if neither has the key.
			if (Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Hidden items stay routable by name but never appear in the flyout.
		/// </summary>
		private static FlyoutItem CreateHiddenItem(string route, System.Type pageType)
		{
			var item = new FlyoutItem { FlyoutItemIsVisible = false };
			// The route sits on the ShellContent, and the DataTemplate defers creating the page
			// until that route is first shown.
			item.Items.Add(new ShellContent
			{
				Route = route,
				ContentTemplate = new DataTemplate(pageType)
			});
			return item;
		}

		/// <summary>
		/// The style key must already be in Resources, because the cast expects a Style.
		/// </summary>
		private ShellContent CreateSection(string route, string styleKey, string title, string glyph)
		{
			// The tab icon is 24 units with no colour, so the shell's tab colours apply. The
			// flyout icon is 20 units, tinted with PrimaryDarkenColor.
			return new ShellContent
			{
				Route = route,
				Style = (Style)FindStaticResource(styleKey),
				IsTabStop = false,
				Title = title,
				Icon = CreateIcon(glyph, 24, null),
				FlyoutIcon = CreateIcon(glyph, 20, "PrimaryDarkenColor")
			};
		}

		/// <summary>
		/// A null colorKey leaves the icon's colour unset.
		/// </summary>
		private FontImageSource CreateIcon(string glyph, double size, string colorKey)
		{
			// The "FontIcons" resource must be an OnPlatform<string>, which converts to the font
			// name for the running platform.
			var icon = new FontImageSource
			{
				FontFamily = (OnPlatform<string>)FindStaticResource("FontIcons"),
				Glyph = glyph
			};
			if (colorKey != null)
				icon.SetDynamicResource(FontImageSource.ColorProperty, colorKey);
			icon.Size = size;
			return icon;
		}

		private DataTemplate CreateFlyoutItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					RowSpacing = 0
				};
				// Row 0 is a fixed 1-unit strip for the divider. Row 1 takes the rest of the
				// height for the title.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				// A 1-unit line inset 30 units on each side. It is placed in the fixed row 0,
				// above the title.
				var divider = new BoxView
				{
					Margin = new Thickness(30, 0, 30, 0),
					HeightRequest = 1,
					BackgroundColor = Color.FromHex("#E9E9E9")
				};
				Grid.SetRow(divider, 0);
				grid.Children.Add(divider);

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(stack, 1);

				var title = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 10, 0, 10),
					FontSize = 17,
					HeightRequest = 30,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The text is bound to each flyout item's Title.
				title.SetBinding(Label.TextProperty, "Title");
				// A dynamic resource, so the text colour follows theme changes at runtime.
				title.SetDynamicResource(Label.TextColorProperty, "PrimaryDarkColor");

				// The font is looked up in the shell's resources first and then in the
				// application's. If neither has it, the label keeps its default font.
				if (Resources.TryGetValue("Montserrat-Regular", out var fontFamily)
					|| (Application.Current != null && Application.Current.Resources.TryGetValue("Montserrat-Regular", out fontFamily)))
				{
					title.FontFamily = (OnPlatform<string>)fontFamily;
				}

				stack.Children.Add(title);
				grid.Children.Add(stack);

				return grid;
			});
		}

		/// <summary>
		/// Item template: a centered label bound to the item's Text
		/// </summary>
		private static DataTemplate CreateItemTemplate()
		{
			// Used for MenuItem entries such as logout. It has the same layout as the flyout
			// template, but row 0 stays empty, so there is no divider. The font is read only from
			// application resources.
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 10, 0, 10),
					FontSize = 17,
					HeightRequest = 30,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetBinding(Label.TextProperty, "Text");
				// A dynamic resource, so the colour follows theme changes at runtime.
				label.SetDynamicResource(Label.TextColorProperty, "PrimaryDarkColor");
				// The font is applied only when the resource exists. Otherwise the platform
				// default font is kept.
				if (Application.Current.Resources.TryGetValue("Montserrat-Regular", out var fontFamily))
					label.FontFamily = (OnPlatform<string>)fontFamily;

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				// Row 0 is a fixed 1-unit strip above the text, and the label's stack sits in the
				// star row below it.
				Grid.SetRow(stack, 1);
				stack.Children.Add(label);

				// The grid is built after the stack. The row set earlier with Grid.SetRow still
				// places the stack in the star row.
				var grid = new Grid
				{
					RowSpacing = 0,
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1) },
						new RowDefinition { Height = GridLength.Star }
					}
				};
				grid.Children.Add(stack);

				return grid;
			});
		}
	}

}
