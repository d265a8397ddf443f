/*
 * Builds the login page's view tree in code: a three-row grid with a shadowed language switcher
 * and logo on top, a shadowed form for mobile number and password in the middle, and a skip link
 * at the bottom. Texts and commands are bound to the binding context (the Language indexer,
 * LoginCommand, RegisterCommand, SkipCommand), while colors come from dynamic resources. The login
 * button starts disabled, and a MultiTrigger enables it while both fields satisfy the registered
 * converter.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using AlneTra.Resources;
using AlneTra.Services;
using AlneTra.Behaviors;
using AlneTra.Controls;
using AlneTra.Fonts;
using Com.OneSignal;
using FFImageLoading.Svg.Forms;
using Sharpnado.Shades;
using Syncfusion.XForms.MaskedEdit;
using Syncfusion.XForms.TextInputLayout;

namespace AlneTra.Carousel.Views
{
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Holds the page itself; it is passed as the login button's CommandParameter.
        /// </summary>
        private LoginPage BonusLogin;
        private Grid LanguageGrid;
        private Label lbLanguageAZ;
        private Label lbLanguageRU;
        private Label lbLanguageEN;
        private SvgCachedImage LogoImage;
        private SfTextInputLayout mobileHelper;
        private Entry mobile;
        private SfTextInputLayout passwordHelper;
        private SfMaskedEdit password;
        private Button loginButton;

        private void InitializeComponent()
        {
            BonusLogin = this;
            Shell.SetNavBarIsVisible(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Resources.Add("dataHasBeenEntered", new AlneTra.Converters.EntryNotEmptyConverter());

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(4, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Padding = new Thickness(0),
                BackgroundColor = Color.White
            };

            // Language switcher
            var languageShadows = new Shadows { CornerRadius = 14 };
            Grid.SetRow(languageShadows, 0);
            var languageShade = new Shade { BlurRadius = 6, Opacity = 0.35, Offset = new Point(0, 0) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)languageShade).SetDynamicResource(Shade.ColorProperty, "PrimaryColor");
            languageShadows.SetValue(Shadows.ShadesProperty, new List<Shade> { languageShade });

            var languageFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(20, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                CornerRadius = 4
            };

            LanguageGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = new GridLength(4) },
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = new GridLength(4) },
                    new ColumnDefinition { Width = new GridLength(40) }
                },
                HeightRequest = 30,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };

            lbLanguageAZ = CreateLanguageLabel("AZ", "az", new Thickness(2, 0, 0, 0), 1);
            lbLanguageAZ.Padding = new Thickness(0);
            Grid.SetColumn(lbLanguageAZ, 0);
            LanguageGrid.Children.Add(lbLanguageAZ);

            var firstSeparator = CreateLanguageSeparator();
            Grid.SetColumn(firstSeparator, 1);
            LanguageGrid.Children.Add(firstSeparator);

            lbLanguageRU = CreateLanguageLabel("RU", "ru", new Thickness(2, 0, 0, 0), 0.35);
            lbLanguageRU.Padding = new Thickness(0);
            Grid.SetColumn(lbLanguageRU, 2);
            LanguageGrid.Children.Add(lbLanguageRU);

            var secondSeparator = CreateLanguageSeparator();
            Grid.SetColumn(secondSeparator, 3);
            LanguageGrid.Children.Add(secondSeparator);

            lbLanguageEN = CreateLanguageLabel("EN", "en", new Thickness(0, 0, 2, 0), 0.35);
            Grid.SetColumn(lbLanguageEN, 4);
            LanguageGrid.Children.Add(lbLanguageEN);

            languageFrame.Content = LanguageGrid;
            languageShadows.Content = languageFrame;
            mainGrid.Children.Add(languageShadows);

            // Logo
            LogoImage = new SvgCachedImage
            {
                WidthRequest = 100,
                HeightRequest = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            LogoImage.SetDynamicResource(VisualElement.StyleProperty, "LogoStyle");
            Grid.SetRow(LogoImage, 0);
            LogoImage.Source = (ImageSource)(string)FindStaticResource("NebulaLogo");
            mainGrid.Children.Add(LogoImage);

            // Login form
            var formShadows = new Shadows
            {
                CornerRadius = 20,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(formShadows, 1);
            var formShade = new Shade { BlurRadius = 6, Opacity = 0.35, Offset = new Point(0, 0) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)formShade).SetDynamicResource(Shade.ColorProperty, "PrimaryColor");
            formShadows.SetValue(Shadows.ShadesProperty, new List<Shade> { formShade });

            var formFrame = new Frame
            {
                Margin = new Thickness(20, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.White,
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var formStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };

            mobileHelper = new SfTextInputLayout
            {
                Style = (Style)FindStaticResource("RegisterInputLayout"),
                Margin = new Thickness(20, 0, 20, 0),
                InputViewPadding = new Thickness(24, 6, 0, 6)
            };
            mobileHelper.SetBinding(SfTextInputLayout.ErrorTextProperty, "Language[Required]");
            mobileHelper.SetBinding(SfTextInputLayout.HintProperty, "Language[MobileNumber]");

            mobile = new Entry
            {
                HeightRequest = Device.RuntimePlatform == Device.iOS ? 30 : 40,
                IsPassword = false,
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Done,
                MaxLength = 20
            };
            mobile.SetBinding(Entry.TextProperty, "Mobile");
            mobile.Behaviors.Add(new MaskedBehavior { Mask = "XX XXX XX XX" });
            mobileHelper.InputView = mobile;
            formStack.Children.Add(mobileHelper);

            passwordHelper = new SfTextInputLayout
            {
                Style = (Style)FindStaticResource("RegisterInputLayout"),
                Margin = new Thickness(20, 0, 20, 0),
                InputViewPadding = new Thickness(24, 6, 0, 6),
                EnablePasswordVisibilityToggle = true
            };
            passwordHelper.SetBinding(SfTextInputLayout.ErrorTextProperty, "Language[Required]");
            passwordHelper.SetBinding(SfTextInputLayout.HintProperty, "Language[Password]");

            password = new SfMaskedEdit
            {
                Margin = new Thickness(0),
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Done,
                ValidationMode = InputValidationMode.LostFocus,
                HeightRequest = Device.RuntimePlatform == Device.iOS ? 30 : 40,
                ValueMaskFormat = MaskFormat.ExcludePromptAndLiterals,
                PasswordChar = '*',
                PasswordDelayDuration = 2,
                EnablePasswordDelay = true,
                Mask = "\\d{0,4}",
                MaskType = MaskType.RegEx
            };
            password.SetBinding(SfMaskedEdit.ValueProperty, new Binding("Password", BindingMode.TwoWay));
            passwordHelper.InputView = password;
            formStack.Children.Add(passwordHelper);

            var forgotPasswordLabel = new Label
            {
                Margin = new Thickness(0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            forgotPasswordLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            forgotPasswordLabel.SetBinding(Label.TextProperty, "Language[ForgotPassword]");
            var forgotPasswordSpan = new Span
            {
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
            formStack.Children.Add(forgotPasswordLabel);

            loginButton = new Button
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0),
                CommandParameter = BonusLogin,
                CornerRadius = 20,
                IsEnabled = false
            };
            loginButton.SetBinding(Button.TextProperty, "Language[Login]");
            loginButton.SetBinding(Button.CommandProperty, "LoginCommand");

            var dataHasBeenEntered = (IValueConverter)Resources["dataHasBeenEntered"];
            var loginTrigger = new MultiTrigger(typeof(Button));
            loginTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("Text", converter: dataHasBeenEntered, source: mobile),
                Value = "true"
            });
            loginTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("Value", converter: dataHasBeenEntered, source: password),
                Value = "true"
            });
            loginTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            loginButton.Triggers.Add(loginTrigger);
            formStack.Children.Add(loginButton);

            var signupStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 50,
                Padding = new Thickness(0),
                Spacing = 20,
                HorizontalOptions = LayoutOptions.Center
            };

            var signupLabel = new Label();
            Grid.SetColumn(signupLabel, 0);
            signupLabel.SetBinding(Label.TextProperty, "Language[Signup]");
            signupStack.Children.Add(signupLabel);

            var signupButtonLabel = new Label
            {
                FontFamily = (OnPlatform<string>)FindStaticResource("ClearSansBold"),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(signupButtonLabel, 1);
            signupButtonLabel.SetBinding(Label.TextProperty, "Language[SignupButton]");
            signupButtonLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            var signupTap = new TapGestureRecognizer();
            signupTap.SetBinding(TapGestureRecognizer.CommandProperty, "RegisterCommand");
            signupButtonLabel.GestureRecognizers.Add(signupTap);
            signupStack.Children.Add(signupButtonLabel);

            formStack.Children.Add(signupStack);
            formFrame.Content = formStack;
            formShadows.Content = formFrame;
            mainGrid.Children.Add(formShadows);

            // Skip
            var skipStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 20),
                Padding = new Thickness(0),
                Spacing = 0
            };
            Grid.SetRow(skipStack, 2);

            var skipLabel = new Label
            {
                FontSize = 12,
                Padding = new Thickness(0, 0, 0, 2),
                Margin = new Thickness(0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = (OnPlatform<string>)FindStaticResource("ClearSansBold")
            };
            Grid.SetColumn(skipLabel, 0);
            skipLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            skipLabel.SetBinding(Label.TextProperty, "Language[Skip]");
            var skipTap = new TapGestureRecognizer();
            skipTap.SetBinding(TapGestureRecognizer.CommandProperty, "SkipCommand");
            skipLabel.GestureRecognizers.Add(skipTap);
            skipStack.Children.Add(skipLabel);

            var skipIcon = new IconLabel { Margin = new Thickness(4, 0, 0, 0) };
            skipIcon.SetValue(IconLabel.IconNameProperty, IconFontEnum.Next);
            skipStack.Children.Add(skipIcon);

            mainGrid.Children.Add(skipStack);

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

            Content = mainGrid;
        }

        /// <summary>
        /// Each label gets both a Tapped handler and a bound ChangeLanguage command, with the
        /// language code as the command parameter.
        /// </summary>
        private Label CreateLanguageLabel(string text, string language, Thickness margin, double opacity)
        {
            var label = new Label
            {
                Text = text,
                Margin = margin,
                FontSize = 14,
                Opacity = opacity,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = Device.RuntimePlatform == Device.Android ? TextAlignment.Center : TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var tap = new TapGestureRecognizer();
            tap.Tapped += ChangeLanguage_Tapped;
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeLanguage");
            tap.CommandParameter = language;
            label.GestureRecognizers.Add(tap);

            return label;
        }

        private BoxView CreateLanguageSeparator()
        {
            var separator = new BoxView
            {
                WidthRequest = 1,
                Margin = new Thickness(0, 8),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            separator.SetDynamicResource(BoxView.ColorProperty, "SeparatorLineColor");
            return separator;
        }

        /// <summary>
        /// Checks page resources first, then application resources, and returns null when neither
        /// has the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }

    /// <summary>
    /// Copies its listed conditions into a new Button MultiTrigger that sets IsEnabled when all of
    /// them match.
    /// </summary>
    public class MultiTriggerConverter : List<BindingCondition>, IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var trigger = new MultiTrigger(typeof(Button));
            // MultiTrigger.Conditions has no setter, so the conditions of this list are copied in.
            foreach (var condition in this)
                trigger.Conditions.Add(condition);

            trigger.Setters.Add(new Setter() { Property = VisualElement.IsEnabledProperty, Value = "True" });

            return trigger;
        }
    }
}
