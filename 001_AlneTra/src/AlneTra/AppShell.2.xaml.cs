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
		private FlyoutItem mainPage;
		private MenuItem LogoutMenu;

		public AppShell()
		{
			InitializeComponent();
		}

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

			ItemTemplate = new DataTemplate(LoadFlyoutItemTemplate);
			MenuItemTemplate = new DataTemplate(LoadMenuItemTemplate);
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
			var icon = new FontImageSource
			{
				FontFamily = (string)FindStaticResource("FontIcons"),
				Glyph = glyph
			};
			if (colorKey != null)
				icon.SetDynamicResource(FontImageSource.ColorProperty, colorKey);
			icon.Size = size;
			return icon;
		}

		/// <summary>
		/// Both outcomes return the user to the main item; only a failed sign-out also shows an
		/// alert. The alert is not awaited, so navigation happens before it is dismissed.
		/// </summary>
		private async void LogoutMenu_Clicked(object sender, System.EventArgs e)
		{
             Sender.HapticFeedback();
            var result = await Refit.Exceptional.Apply(Authentication.Impl.Logout);  
            if (result.TryGet(out var logoutResponse))
            { Current.CurrentItem = mainPage; }
            else
            { Current.CurrentItem = mainPage; UserDialogs.Instance.Alert("Çıkış İşlemin Gerçekleştirilemedi", "Bir Şeyler Ters Gitti", "Tamam"); }
		}

	}

}
