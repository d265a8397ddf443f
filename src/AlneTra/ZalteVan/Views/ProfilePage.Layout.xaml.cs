/*
 * Builds the profile page's view tree in code. It adds converters to the page resources, creates
 * the named views, registers them in a name scope, configures each field, and stacks them in a
 * shadowed frame inside a scroll view under a title view. Bindings such as "Name" and
 * "SaveCommand" resolve against the page's binding context. Styles and fonts come from
 * StaticResource, which throws on a missing key.
 */
using System.Collections.Generic;
using Sharpnado.TaskMonitor;
using Xamarin.CommunityToolkit.Extensions;
using AlneTra.ZalteVan;
using AlneTra.ZalteVan.Controls;
using AlneTra.Behaviors;
using AlneTra.Converters;
using AlneTra.Resources;
using Sharpnado.Shades;
using Sharpnado.Tabs;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    public partial class ProfilePage : ContentPage
    {
        private static T StaticResource<T>(string key)
        {
            // Looked up once from application resources, so later theme changes are not picked up.
            // A missing key throws, and a value of the wrong type fails the cast. TryGetValue also
            // searches the theme dictionaries merged inside the merged ones, which the indexer does not.
            if (!Application.Current.Resources.TryGetValue(key, out var value))
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            return (T)value;
        }

        /// <summary>
        /// One EntryIsEmptyConverter instance is created here and reused by every required mark,
        /// and it is also stored under "entryIsEmpty".
        /// </summary>
        private void InitializeComponent()
        {
            var entryIsEmpty = new EntryIsEmptyConverter();
            Resources.Add("entryIsEmpty", entryIsEmpty);
            Resources.Add("dataHasBeenEntered", new EntryNotEmptyConverter());
            Resources.Add("textIsNumeric", new TextIsNumericConverter());
            Resources.Add("ColorConverter", new BooleanToColorConverter());

            BonusProfile = this;
            Shell.SetPresentationMode(this, PresentationMode.ModalAnimated);
            NavigationPage.SetHasNavigationBar(this, false);
            Title = "Forgot";
            BackgroundColor = Color.White;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Shell.SetNavBarIsVisible(this, false);

            ContainerFrame = new AlneTra.Controls.CustomShadowFrame();
            nameHelper = new SfTextInputLayout();
            name = new Entry();
            surnameHelper = new SfTextInputLayout();
            surname = new Entry();
            TabGender = new TabHostView();
            TabHost = new TabHostView();
            emailHelper = new SfTextInputLayout();
            email = new Entry();
            mobileHelper = new SfTextInputLayout();
            mobile = new Entry();
            password = new Label();
            btnSave = new Button();
            // The named views are registered as the markup would register them, so FindByName
            // finds them.
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            foreach (var named in new Dictionary<string, object>
            {
                { "BonusProfile", BonusProfile },
                { "ContainerFrame", ContainerFrame },
                { "nameHelper", nameHelper },
                { "name", name },
                { "surnameHelper", surnameHelper },
                { "surname", surname },
                { "TabGender", TabGender },
                { "TabHost", TabHost },
                { "emailHelper", emailHelper },
                { "email", email },
                { "mobileHelper", mobileHelper },
                { "mobile", mobile },
                { "password", password },
                { "btnSave", btnSave },
            })
                ((INameScope)nameScope).RegisterName(named.Key, named.Value);

            // Name
            nameHelper.Style = StaticResource<Style>("RegisterInputLayout");
            nameHelper.Margin = new Thickness(0, 20, 0, 0);
            nameHelper.ErrorText = AppResources.Required;
            nameHelper.Hint = AppResources.Name;
            nameHelper.TrailingView = CreateRequiredMark(name, entryIsEmpty);
            name.Style = StaticResource<Style>("RegisterEntry");
            name.Keyboard = Keyboard.Text;
            name.ReturnType = ReturnType.Next;
            name.IsReadOnly = true;
            name.SetBinding(Entry.TextProperty, "Name");
            name.MaxLength = 50;
            name.Behaviors.Add(new EntryTextOnlyBehavior());
            name.Behaviors.Add(new NextEntryBehavior { NextEntry = surname });
            nameHelper.InputView = name;

            // Surname
            surnameHelper.Style = StaticResource<Style>("RegisterInputLayout");
            surnameHelper.ErrorText = AppResources.Required;
            surnameHelper.Hint = AppResources.Surname;
            surnameHelper.TrailingView = CreateRequiredMark(surname, entryIsEmpty);
            surname.Style = StaticResource<Style>("RegisterEntry");
            surname.IsReadOnly = true;
            surname.Keyboard = Keyboard.Text;
            surname.SetBinding(Entry.TextProperty, "Surname");
            surname.ReturnType = ReturnType.Next;
            surname.MaxLength = 50;
            surname.Behaviors.Add(new EntryTextOnlyBehavior());
            surname.Behaviors.Add(new NextEntryBehavior { NextEntry = email });
            surnameHelper.InputView = surname;

            // Gender
            var genderCaption = CreateCaption(AppResources.Gender);
            SetUpSegmentedHost(TabGender);
            TabGender.IsEnabled = false;
            TabGender.Tabs.Add(CreateTabItem("SegmentedGenderTabStyle", "M", false));
            TabGender.Tabs.Add(CreateTabItem("SegmentedGenderTabStyle", "F", false));

            // Birth date
            var birthDateCaption = CreateCaption(AppResources.BirthDate);
            SetUpSegmentedHost(TabHost);
            TabHost.Tabs.Add(CreateTabItem("SegmentedTabStyle", "D", true));
            TabHost.Tabs.Add(CreateTabItem("SegmentedTabStyle", "M", true));
            TabHost.Tabs.Add(CreateTabItem("SegmentedTabStyle", "Y", true));

            // E-mail
            emailHelper.Style = StaticResource<Style>("RegisterInputLayout");
            emailHelper.Margin = new Thickness(0, 0, 10, 0);
            emailHelper.InputViewPadding = new Thickness(24, 6, 0, 6);
            emailHelper.ErrorText = AppResources.Required;
            emailHelper.Hint = AppResources.Email;
            email.HeightRequest = Device.RuntimePlatform == Device.iOS ? 30 : 40;
            email.Keyboard = Keyboard.Email;
            email.ReturnType = ReturnType.Done;
            email.FontSize = 14;
            emailHelper.InputView = email;

            // Mobile
            mobileHelper.Style = StaticResource<Style>("RegisterInputLayout");
            mobileHelper.Margin = new Thickness(0);
            mobileHelper.InputViewPadding = new Thickness(24, 6, 0, 6);
            mobileHelper.ErrorText = AppResources.Required;
            mobileHelper.Hint = AppResources.MobileNumber;
            mobileHelper.TrailingView = CreateRequiredMark(mobile, entryIsEmpty);
            mobile.HeightRequest = Device.RuntimePlatform == Device.iOS ? 30 : 40;
            mobile.IsPassword = false;
            mobile.Keyboard = Keyboard.Numeric;
            mobile.ReturnType = ReturnType.Done;
            mobile.MaxLength = 20;
            mobile.SetBinding(Entry.TextProperty, "Mobile");
            mobile.Behaviors.Add(new MaskedBehavior { Mask = "XX XXX XX XX" });
            mobile.Behaviors.Add(new NextEntryBehavior { NextEntry = password });
            mobileHelper.InputView = mobile;

            // Change password link
            password.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            password.Margin = new Thickness(0);
            password.HorizontalTextAlignment = TextAlignment.Center;
            password.FontFamily = StaticResource<OnPlatform<string>>("ClearSansBold");
            password.TextDecorations = TextDecorations.Underline;
            password.Text = AppResources.lblChangePassword;
            var resetPasswordTap = new TapGestureRecognizer();
            resetPasswordTap.SetBinding(TapGestureRecognizer.CommandProperty, "ResetPasswordCommand");
            password.GestureRecognizers.Add(resetPasswordTap);

            // Save
            btnSave.Text = AppResources.btnSave;
            btnSave.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            btnSave.VerticalOptions = LayoutOptions.Center;
            btnSave.Margin = new Thickness(0, 0, 0, 20);
            btnSave.SetBinding(Button.CommandProperty, "SaveCommand");
            btnSave.CommandParameter = BonusProfile;
            btnSave.CornerRadius = 20;
            btnSave.IsEnabled = true;

            var formLayout = new StackLayout
            {
                Padding = new Thickness(30, 0),
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            formLayout.Children.Add(nameHelper);
            formLayout.Children.Add(surnameHelper);
            formLayout.Children.Add(genderCaption);
            formLayout.Children.Add(TabGender);
            formLayout.Children.Add(birthDateCaption);
            formLayout.Children.Add(TabHost);
            formLayout.Children.Add(emailHelper);
            formLayout.Children.Add(mobileHelper);
            formLayout.Children.Add(password);
            formLayout.Children.Add(btnSave);

            ContainerFrame.Margin = new Thickness(20, 0, 20, 0);
            ContainerFrame.Padding = new Thickness(0);
            ContainerFrame.BackgroundColor = Color.White;
            ContainerFrame.BorderColor = Color.White;
            ContainerFrame.CornerRadius = 20f;
            ContainerFrame.HasShadow = false;
            ContainerFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            ContainerFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            ContainerFrame.Content = formLayout;

            var shade = new Shade
            {
                BlurRadius = 6,
                Opacity = 0.35,
                Offset = new Point(0, 0)
            };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)shade).SetDynamicResource(Shade.ColorProperty, "PrimaryColor");

            var shadows = new Shadows();
            shadows.SetValue(Shadows.CornerRadiusProperty, 20);
            shadows.VerticalOptions = LayoutOptions.FillAndExpand;
            shadows.HorizontalOptions = LayoutOptions.FillAndExpand;
            shadows.Shades = new List<Shade> { shade };
            shadows.Content = ContainerFrame;

            var scrollContent = new StackLayout
            {
                Padding = new Thickness(0, 20),
                Spacing = 0
            };
            scrollContent.Children.Add(shadows);

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Default,
                Content = scrollContent
            };

            var titleView = new TitleView();
            titleView.SetBinding(TitleView.TitleProperty, "Title");

            var root = new StackLayout { Spacing = 0 };
            root.Children.Add(titleView);
            root.Children.Add(scrollView);

            Content = root;
        }

        /// <summary>
        /// Binds the mark's visibility to the given view's Text, run through the converter.
        /// </summary>
        private static Label CreateRequiredMark(View source, IValueConverter converter)
        {
            var mark = new Label
            {
                Text = "*",
                FontSize = 20,
                TextColor = Color.Red,
                WidthRequest = 10
            };
            // The binding's source is the view passed in, not the binding context, so the mark
            // follows that view's text directly.
            mark.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", source: source, converter: converter));
            return mark;
        }

        private static Label CreateCaption(string text)
        {
            var caption = new Label
            {
                Margin = new Thickness(10, 0, 0, -8),
                Text = text,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontFamily = StaticResource<OnPlatform<string>>("ClearSansBold")
            };
            caption.SetDynamicResource(Label.TextColorProperty, "SubTextColor");

            // The caption's text is also set as a single span in FormattedText.
            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = text });
            caption.FormattedText = formattedText;
            return caption;
        }

        private static void SetUpSegmentedHost(TabHostView host)
        {
            host.IsTabStop = false;
            host.HeightRequest = 40;
            host.Margin = new Thickness(0, 0, 10, 0);
            host.VerticalOptions = LayoutOptions.Center;
            host.SetValue(TabHostView.BackgroundColorProperty, Color.Transparent);
            host.SetValue(Shadows.CornerRadiusProperty, 20);
            host.IsSegmented = true;
            host.SegmentedHasSeparator = true;
            host.SegmentedOutlineColor = Color.FromHex("#C4C4C4");
            host.TabType = TabType.Fixed;
            // An index of -1 starts the host with no segment selected.
            host.SelectedIndex = -1;
        }

        private static SegmentedTabItem CreateTabItem(string styleKey, string label, bool isEnabled)
        {
            var item = new SegmentedTabItem
            {
                IsSelectable = false
            };
            // IsEnabled is set only when isEnabled is false, so enabled items keep their default.
            if (!isEnabled)
            {
                item.IsEnabled = false;
            }
            item.Style = StaticResource<Style>(styleKey);
            item.Label = label;
            return item;
        }
    }
}
