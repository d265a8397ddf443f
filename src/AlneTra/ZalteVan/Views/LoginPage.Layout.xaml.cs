/*
 * Builds the login page's view tree in code: a scrolling three-row grid with the language selector
 * and logo in row 0, the login card in row 1 and the skip link in row 2. Text and commands bind to
 * the binding context. Helper methods supply the repeated pieces, and FindStaticResource resolves
 * styles, fonts and the logo source.
 */
using System.Collections.Generic;

using FFImageLoading.Svg.Forms;
using AlneTra.Behaviors;
using MultiTriggerConverter = AlneTra.Converters.EntryNotEmptyConverter;
using AlneTra.Controls;
using AlneTra.Fonts;
using Sharpnado.Shades;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views {

    public partial class LoginPage : ContentPage {
        /// <summary>
        /// The login button starts disabled, and its multi-trigger enables it only while both
        /// entries' text converts to "true" through dataHasBeenEntered.
        /// </summary>
        private void InitializeComponent() {
            var dataHasBeenEntered = new MultiTriggerConverter();

            var languageGrid = new Grid();
            var languageAz = new Label();
            var languageRu = new Label();
            var languageEn = new Label();
            var logoImage = new SvgCachedImage();
            var mobileLayout = new SfTextInputLayout();
            var mobileEntry = new Entry();
            var passwordLayout = new SfTextInputLayout();
            var passwordEntry = new Entry();
            var loginBtn = new Button();

            BonusLogin = this;
            LanguageGrid = languageGrid;
            lbLanguageAZ = languageAz;
            lbLanguageRU = languageRu;
            lbLanguageEN = languageEn;
            LogoImage = logoImage;
            mobileHelper = mobileLayout;
            mobile = mobileEntry;
            passwordHelper = passwordLayout;
            password = passwordEntry;
            loginButton = loginBtn;
            // The named views are registered as the markup would register them, so FindByName
            // finds them.
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            foreach (var named in new Dictionary<string, object>
            {
                { "BonusLogin", BonusLogin },
                { "LanguageGrid", LanguageGrid },
                { "lbLanguageAZ", lbLanguageAZ },
                { "lbLanguageRU", lbLanguageRU },
                { "lbLanguageEN", lbLanguageEN },
                { "LogoImage", LogoImage },
                { "mobileHelper", mobileHelper },
                { "mobile", mobile },
                { "passwordHelper", passwordHelper },
                { "password", password },
                { "loginButton", loginButton },
            })
                ((INameScope)nameScope).RegisterName(named.Key, named.Value);

            Shell.SetNavBarIsVisible(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            Resources.Add("dataHasBeenEntered", dataHasBeenEntered);

            var scrollView = new ScrollView {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Always
            };

            var mainGrid = new Grid {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("4*,5*,Auto"),
                Padding = new Thickness(0),
                BackgroundColor = Color.White
            };

            // Language selector
            var languageShadows = new Shadows { CornerRadius = 14 };
            Grid.SetRow(languageShadows, 0);
            languageShadows.SetValue(Shadows.ShadesProperty, CreatePrimaryShades());

            var languageFrame = new Frame {
                Padding = new Thickness(0),
                Margin = new Thickness(20, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                CornerRadius = 4f
            };

            languageGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("40,4,40,4,40");
            languageGrid.HeightRequest = 30;
            languageGrid.ColumnSpacing = 0;
            languageGrid.RowSpacing = 0;
            languageGrid.Padding = new Thickness(0);

            Grid.SetColumn(languageAz, 0);
            languageAz.Text = "AZ";
            languageAz.Padding = new Thickness(0);
            languageAz.Margin = new Thickness(2, 0, 0, 0);
            languageAz.FontSize = 14;
            languageAz.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            languageAz.VerticalOptions = LayoutOptions.FillAndExpand;
            languageAz.HorizontalTextAlignment = TextAlignment.Center;
            languageAz.VerticalTextAlignment = LanguageVerticalTextAlignment();
            languageAz.HorizontalOptions = LayoutOptions.FillAndExpand;
            languageAz.GestureRecognizers.Add(CreateLanguageTap("az"));
            languageGrid.Children.Add(languageAz);

            languageGrid.Children.Add(CreateSeparator(1));

            Grid.SetColumn(languageRu, 2);
            languageRu.Text = "RU";
            languageRu.Padding = new Thickness(0);
            languageRu.Margin = new Thickness(2, 0, 0, 0);
            languageRu.FontSize = 14;
            languageRu.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            languageRu.Opacity = 0.35;
            languageRu.VerticalOptions = LayoutOptions.FillAndExpand;
            languageRu.HorizontalTextAlignment = TextAlignment.Center;
            languageRu.VerticalTextAlignment = LanguageVerticalTextAlignment();
            languageRu.HorizontalOptions = LayoutOptions.FillAndExpand;
            languageRu.GestureRecognizers.Add(CreateLanguageTap("ru"));
            languageGrid.Children.Add(languageRu);

            languageGrid.Children.Add(CreateSeparator(3));

            Grid.SetColumn(languageEn, 4);
            languageEn.Text = "EN";
            languageEn.Margin = new Thickness(0, 0, 2, 0);
            languageEn.FontSize = 14;
            languageEn.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            languageEn.Opacity = 0.35;
            languageEn.VerticalOptions = LayoutOptions.FillAndExpand;
            languageEn.HorizontalTextAlignment = TextAlignment.Center;
            languageEn.VerticalTextAlignment = LanguageVerticalTextAlignment();
            languageEn.HorizontalOptions = LayoutOptions.FillAndExpand;
            languageEn.GestureRecognizers.Add(CreateLanguageTap("en"));
            languageGrid.Children.Add(languageEn);

            languageFrame.Content = languageGrid;
            languageShadows.Content = languageFrame;
            mainGrid.Children.Add(languageShadows);

            // Logo
            logoImage.SetDynamicResource(VisualElement.StyleProperty, "LogoStyle");
            Grid.SetRow(logoImage, 0);
            logoImage.WidthRequest = 100;
            logoImage.HeightRequest = 100;
            logoImage.VerticalOptions = LayoutOptions.Center;
            logoImage.HorizontalOptions = LayoutOptions.Center;
            logoImage.Source = (ImageSource)(string)FindStaticResource("NebulaLogo");
            mainGrid.Children.Add(logoImage);

            // Login card
            var cardShadows = new Shadows {
                CornerRadius = 20,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(cardShadows, 1);
            cardShadows.SetValue(Shadows.ShadesProperty, CreatePrimaryShades());

            var cardFrame = new Frame {
                Margin = new Thickness(20, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.White,
                CornerRadius = 20f,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var fieldsStackLayout = new StackLayout {
                Padding = new Thickness(10, 0, 10, 0),
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };

            mobileLayout.Style = (Style)FindStaticResource("RegisterInputLayout");
            mobileLayout.Margin = new Thickness(20, 0, 20, 0);
            mobileLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "Language[Required]");
            mobileLayout.InputViewPadding = new Thickness(24, 6, 0, 6);
            mobileLayout.SetBinding(SfTextInputLayout.HintProperty, "Language[MobileNumber]");

            mobileEntry.HeightRequest = Device.RuntimePlatform == Device.iOS ? 30 : 40;
            mobileEntry.IsPassword = false;
            mobileEntry.SetBinding(Entry.PlaceholderProperty, "Language[MobileNumber]");
            mobileEntry.PlaceholderColor = Color.Transparent;
            mobileEntry.Keyboard = Keyboard.Numeric;
            mobileEntry.ReturnType = ReturnType.Done;
            mobileEntry.MaxLength = 20;
            mobileEntry.SetBinding(Entry.TextProperty, "Mobile");
            mobileEntry.Behaviors.Add(new MaskedBehavior { Mask = "XX XXX XX XX" });
            mobileEntry.Behaviors.Add(new NextEntryBehavior { NextEntry = passwordEntry });
            mobileLayout.InputView = mobileEntry;
            fieldsStackLayout.Children.Add(mobileLayout);

            passwordLayout.Style = (Style)FindStaticResource("RegisterInputLayout");
            passwordLayout.Margin = new Thickness(20, 0, 20, 0);
            passwordLayout.InputViewPadding = new Thickness(24, 6, 0, 6);
            passwordLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, "Language[Required]");
            passwordLayout.EnablePasswordVisibilityToggle = true;
            passwordLayout.SetBinding(SfTextInputLayout.HintProperty, "Language[Password]");

            passwordEntry.IsPassword = true;
            passwordEntry.SetBinding(Entry.PlaceholderProperty, "Language[Password]");
            passwordEntry.PlaceholderColor = Color.Transparent;
            passwordEntry.Keyboard = Keyboard.Numeric;
            passwordEntry.ReturnType = ReturnType.Done;
            passwordEntry.MaxLength = 4;
            passwordEntry.SetBinding(Entry.TextProperty, "Password");
            passwordLayout.InputView = passwordEntry;
            fieldsStackLayout.Children.Add(passwordLayout);

            var forgotPasswordLabel = new Label {
                Margin = new Thickness(0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            forgotPasswordLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            forgotPasswordLabel.SetBinding(Label.TextProperty, "Language[ForgotPassword]");
            var forgotPasswordSpan = new Span {
                FontSize = 14,
                FontFamily = "AzFontMedium",
                TextDecorations = TextDecorations.Underline
            };
            forgotPasswordSpan.SetBinding(Span.TextProperty, "Language[ForgotPassword]");
            var forgotPasswordText = new FormattedString();
            forgotPasswordText.Spans.Add(forgotPasswordSpan);
            forgotPasswordLabel.FormattedText = forgotPasswordText;
            var forgotPasswordTap = new TapGestureRecognizer();
            forgotPasswordTap.SetBinding(TapGestureRecognizer.CommandProperty, "ForgotPasswordCommand");
            forgotPasswordLabel.GestureRecognizers.Add(forgotPasswordTap);
            fieldsStackLayout.Children.Add(forgotPasswordLabel);

            loginBtn.SetBinding(Button.TextProperty, "Language[Login]");
            loginBtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            loginBtn.VerticalOptions = LayoutOptions.Center;
            loginBtn.Margin = new Thickness(20, 0);
            loginBtn.SetBinding(Button.CommandProperty, "LoginCommand");
            loginBtn.CommandParameter = this;
            loginBtn.CornerRadius = 20;
            loginBtn.IsEnabled = false;

            var dataEnteredTrigger = new MultiTrigger(typeof(Button));
            dataEnteredTrigger.Conditions.Add(new BindingCondition {
                Binding = new Binding("Text", source: mobileEntry, converter: dataHasBeenEntered),
                Value = "true"
            });
            dataEnteredTrigger.Conditions.Add(new BindingCondition {
                Binding = new Binding("Text", source: passwordEntry, converter: dataHasBeenEntered),
                Value = "true"
            });
            dataEnteredTrigger.Setters.Add(new Setter {
                Property = VisualElement.IsEnabledProperty,
                Value = true
            });
            loginBtn.Triggers.Add(dataEnteredTrigger);
            fieldsStackLayout.Children.Add(loginBtn);

            var registerPanel = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 50,
                Padding = new Thickness(0),
                Spacing = 20,
                HorizontalOptions = LayoutOptions.Center
            };

            var noAccountLabel = new Label();
            Grid.SetColumn(noAccountLabel, 0);
            noAccountLabel.SetBinding(Label.TextProperty, "Language[Signup]");
            registerPanel.Children.Add(noAccountLabel);

            var signupLabel = new Label();
            Grid.SetColumn(signupLabel, 1);
            signupLabel.SetBinding(Label.TextProperty, "Language[SignupButton]");
            signupLabel.FontFamily = (OnPlatform<string>)FindStaticResource("ClearSansBold");
            signupLabel.HorizontalTextAlignment = TextAlignment.Start;
            signupLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            var signupTap = new TapGestureRecognizer();
            signupTap.SetBinding(TapGestureRecognizer.CommandProperty, "RegisterCommand");
            signupLabel.GestureRecognizers.Add(signupTap);
            registerPanel.Children.Add(signupLabel);

            fieldsStackLayout.Children.Add(registerPanel);

            cardFrame.Content = fieldsStackLayout;
            cardShadows.Content = cardFrame;
            mainGrid.Children.Add(cardShadows);

            // Skip link
            var bottomPanel = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 20),
                Padding = new Thickness(0),
                Spacing = 0
            };
            Grid.SetRow(bottomPanel, 2);

            var skipLabel = new Label();
            Grid.SetColumn(skipLabel, 0);
            skipLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            skipLabel.FontSize = 12;
            skipLabel.Padding = new Thickness(0, 0, 0, 2);
            skipLabel.Margin = new Thickness(0);
            skipLabel.HorizontalTextAlignment = TextAlignment.Start;
            skipLabel.VerticalOptions = LayoutOptions.Center;
            skipLabel.VerticalTextAlignment = TextAlignment.Center;
            skipLabel.HorizontalOptions = LayoutOptions.Center;
            skipLabel.FontFamily = (OnPlatform<string>)FindStaticResource("ClearSansBold");
            skipLabel.SetBinding(Label.TextProperty, "Language[Skip]");
            var skipTap = new TapGestureRecognizer();
            skipTap.SetBinding(TapGestureRecognizer.CommandProperty, "SkipCommand");
            skipLabel.GestureRecognizers.Add(skipTap);
            bottomPanel.Children.Add(skipLabel);

            var skipIcon = new IconLabel {
                IconName = IconFontEnum.Next,
                Margin = new Thickness(4, 0, 0, 0)
            };
            bottomPanel.Children.Add(skipIcon);

            mainGrid.Children.Add(bottomPanel);

            scrollView.Content = mainGrid;
            Content = scrollView;
        }

        private static TextAlignment LanguageVerticalTextAlignment() {
            return Device.RuntimePlatform == Device.Android ? TextAlignment.Center : TextAlignment.Start;
        }

        /// <summary>
        /// Each tap both raises ChangeLanguage_Tapped and runs the bound ChangeLanguage command,
        /// with the language code as the parameter.
        /// </summary>
        private TapGestureRecognizer CreateLanguageTap(string language) {
            var tap = new TapGestureRecognizer();
            tap.Tapped += ChangeLanguage_Tapped;
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeLanguage");
            tap.CommandParameter = language;
            return tap;
        }

        private static BoxView CreateSeparator(int column) {
            var separator = new BoxView {
                WidthRequest = 1,
                Margin = new Thickness(0, 8),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(separator, column);
            separator.SetDynamicResource(BoxView.ColorProperty, "SeparatorLineColor");
            return separator;
        }

        private static IReadOnlyCollection<Shade> CreatePrimaryShades() {
            var shade = new Shade {
                BlurRadius = 6,
                Opacity = 0.35,
                Offset = new Point(0, 0)
            };
            shade.SetDynamicResource(Shade.ColorProperty, "PrimaryColor");
            var shades = new ImmutableShadesExtension();
            shades.Items.Add(shade);
            return ((IMarkupExtension<IReadOnlyCollection<Shade>>)shades).ProvideValue(null);
        }

        /// <summary>
        /// The page's own resources win over the application's when both hold the key, and a key
        /// found in neither throws KeyNotFoundException.
        /// </summary>
        private object FindStaticResource(string key) {
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
