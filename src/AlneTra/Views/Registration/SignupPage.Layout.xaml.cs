/*
 * Builds the signup page's control tree in code: it merges a local style dictionary, then stacks a
 * header, a data form, two dialog pickers and a consent grid inside a scroll view. The controls
 * take their text, commands and checkbox state from bindings on the page's binding context. The
 * named controls are registered in a name scope before a behaviour is attached, and the form's
 * data object binding is set last.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using AlneTra.Behaviors;
using AlneTra.Models;
using AlneTra.Services;
using AlneTra.ViewModels;
using AlneTra.ViewModels.Forms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.DataForm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Registration
{
    public partial class SignupPage : ContentPage
    {
        private SignupPage SignUpPage;
        private SfButton backButton;
        private SfDataForm dataForm;
        private Syncfusion.SfPicker.XForms.SfPicker picker;
        private Button footerView;
        private Syncfusion.XForms.Pickers.SfDatePicker datePicker;
        private CheckBox chkTOS;
        private CheckBox chkGDPR;
        private Button SignUpButton;

        private void InitializeComponent()
        {
            SignUpPage = this;

            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(
                new Uri("Styles.xaml;assembly=AlneTra", UriKind.RelativeOrAbsolute),
                "Views/Registration/Styles.xaml",
                typeof(SignupPage).GetTypeInfo().Assembly,
                null);
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(styles);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Title = "Signup Page";
            SetDynamicResource(BackgroundColorProperty, "Gray-White");
            NavigationPage.SetHasNavigationBar(this, false);

            var backButtonBehavior = new BackButtonBehavior();
            backButtonBehavior.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
            backButtonBehavior.SetBinding(BackButtonBehavior.CommandProperty, "BackButtonCommand");
            Shell.SetBackButtonBehavior(this, backButtonBehavior);

            var mainLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.SetDynamicResource(BackgroundColorProperty, "CalsaTia");

            var headerGrid = new Grid
            {
                Padding = new Thickness(10, 20, 10, 10)
            };
            headerGrid.SetDynamicResource(BackgroundColorProperty, "Gray-White");
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            backButton = new SfButton();
            Grid.SetColumn(backButton, 0);
            backButton.SetBinding(SfButton.CommandProperty, "BackButtonCommand");
            backButton.CommandParameter = backButton;
            backButton.CornerRadius = new Thickness(4);
            backButton.Style = GetStaticResource<Style>("IconButtonStyle");
            backButton.Text = "\uE80B";
            headerGrid.Children.Add(backButton);

            var titleLabel = new Label
            {
                FontFamily = GetStaticResource<string>("Montserrat-Medium"),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Style = GetStaticResource<Style>("CommonProfileLabelStyle")
            };
            Grid.SetColumnSpan(titleLabel, 2);
            titleLabel.SetBinding(Label.TextProperty, "Language[SignupTitle]");
            headerGrid.Children.Add(titleLabel);
            mainLayout.Children.Add(headerGrid);

            var separator = new BoxView
            {
                Style = GetStaticResource<Style>("SeparatorStyle"),
                Margin = new Thickness(0, 0, 0, 20)
            };
            mainLayout.Children.Add(separator);

            dataForm = new SfDataForm
            {
                ValidationMode = ValidationMode.Explicit,
                ContainerBackgroundColor = Color.White,
                LayoutOptions = LayoutType.TextInputLayout,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            dataForm.AutoGeneratingDataFormItem += DataForm_AutoGeneratingDataFormItem;
            dataForm.Validating += DataForm_Validating;
            mainLayout.Children.Add(dataForm);

            footerView = new Button
            {
                Text = "Close"
            };
            picker = new Syncfusion.SfPicker.XForms.SfPicker
            {
                ShowHeader = false,
                ShowFooter = true,
                PickerMode = Syncfusion.SfPicker.XForms.PickerMode.Dialog,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnHeaderText = "Color",
                ColumnHeaderTextColor = Color.Red,
                ShowColumnHeader = true,
                HeaderView = new Label { Text = "select Color" },
                FooterView = footerView
            };
            picker.SetBinding(Syncfusion.SfPicker.XForms.SfPicker.ItemsSourceProperty, "Colors");
            mainLayout.Children.Add(picker);

            datePicker = new Syncfusion.XForms.Pickers.SfDatePicker
            {
                BackgroundColor = Color.White,
                ShowHeader = false,
                PickerMode = Syncfusion.XForms.Pickers.PickerMode.Dialog,
                SelectedItemTextColor = GetStaticResource<Color>("PrimaryDarkenColor"),
                OKButtonTextColor = GetStaticResource<Color>("PrimaryDarkenColor"),
                ColumnHeaderFontFamily = GetStaticResource<string>("Montserrat-Bold"),
                SelectedItemFontFamily = GetStaticResource<string>("Montserrat-SemiBold"),
                UnselectedItemFontFamily = GetStaticResource<string>("Montserrat-Regular"),
                CancelButtonTextColor = GetStaticResource<Color>("PrimaryDarkenColor"),
                ColumnHeaderTextColor = GetStaticResource<Color>("PrimaryDarkenColor")
            };
            datePicker.SetBinding(Syncfusion.XForms.Pickers.SfDatePicker.YearHeaderTextProperty, "Language[DateYear]");
            datePicker.SetBinding(Syncfusion.XForms.Pickers.SfDatePicker.MonthHeaderTextProperty, "Language[DateMonth]");
            datePicker.SetBinding(Syncfusion.XForms.Pickers.SfDatePicker.DayHeaderTextProperty, "Language[DateDay]");
            datePicker.Format = Syncfusion.XForms.Pickers.DateFormat.M_d_yyyy;
            datePicker.ShowFooter = true;
            mainLayout.Children.Add(datePicker);

            var consentGrid = new Grid
            {
                Margin = new Thickness(10, 0, 0, 0)
            };
            consentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            consentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            consentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            consentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            consentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            chkTOS = new CheckBox();
            Grid.SetRow(chkTOS, 0);
            Grid.SetColumn(chkTOS, 0);
            chkTOS.SetBinding(CheckBox.IsCheckedProperty, "TOSChecked");
            consentGrid.Children.Add(chkTOS);

            var tosLabel = CreateConsentLabel("Language[TOSAccept]", "TOSCommand");
            Grid.SetRow(tosLabel, 0);
            Grid.SetColumn(tosLabel, 1);
            consentGrid.Children.Add(tosLabel);

            chkGDPR = new CheckBox();
            Grid.SetRow(chkGDPR, 1);
            Grid.SetColumn(chkGDPR, 0);
            chkGDPR.SetBinding(CheckBox.IsCheckedProperty, "GDPRChecked");
            consentGrid.Children.Add(chkGDPR);

            var gdprLabel = CreateConsentLabel("Language[GDPRAccept]", "GDPRCommand");
            Grid.SetRow(gdprLabel, 1);
            Grid.SetColumn(gdprLabel, 1);
            consentGrid.Children.Add(gdprLabel);

            SignUpButton = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 245,
                Margin = new Thickness(0, 12, 0, 32),
                IsTabStop = true,
                IsVisible = true,
                IsEnabled = false
            };
            Grid.SetColumnSpan(SignUpButton, 2);
            Grid.SetRow(SignUpButton, 2);
            Grid.SetColumn(SignUpButton, 0);
            SignUpButton.Clicked += SignUpButton_Clicked;
            SignUpButton.SetBinding(Button.CommandProperty, "SignUpCommand");
            SignUpButton.CommandParameter = dataForm;
            SignUpButton.SetBinding(Button.TextProperty, "Language[SignupButton]");
            consentGrid.Children.Add(SignUpButton);
            mainLayout.Children.Add(consentGrid);

            Content = new ScrollView
            {
                Content = mainLayout
            };

            // The named controls are registered as the markup would register them: DataFormBehavior
            // finds the first four by name, so they are registered before it is attached; the form
            // is bound to ContactInfo afterwards, because the behaviour gives the form a blank
            // DataObject.
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("dataForm", dataForm);
            ((INameScope)nameScope).RegisterName("picker", picker);
            ((INameScope)nameScope).RegisterName("datePicker", datePicker);
            ((INameScope)nameScope).RegisterName("footerView", footerView);
            ((INameScope)nameScope).RegisterName("backButton", backButton);
            ((INameScope)nameScope).RegisterName("chkTOS", chkTOS);
            ((INameScope)nameScope).RegisterName("chkGDPR", chkGDPR);
            ((INameScope)nameScope).RegisterName("SignUpButton", SignUpButton);
            Behaviors.Add(new DataFormBehavior());
            dataForm.SetBinding(SfDataForm.DataObjectProperty, "ContactInfo");
        }

        private static Label CreateConsentLabel(string textPath, string commandPath)
        {
            // On platforms other than Android, a LineHeight of -1 keeps the platform's default
            // line spacing.
            var label = new Label
            {
                FontSize = 16,
                TextDecorations = TextDecorations.Underline,
                LineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            label.SetBinding(Label.TextProperty, textPath);

            var tapGesture = new TapGestureRecognizer();
            // The command path resolves against the label's inherited binding context, so a tap
            // runs that context's command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            label.GestureRecognizers.Add(tapGesture);
            return label;
        }

        private T GetStaticResource<T>(string key)
        {
            object value;
            // The page's own dictionary is searched first, including the merged styles, and the
            // application's resources only when the key is not found there.
            if (!Resources.TryGetValue(key, out value) && Application.Current != null)
            {
                Application.Current.Resources.TryGetValue(key, out value);
            }

            if (value is OnPlatform<T> platformValue)
            {
                // The implicit conversion on OnPlatform picks the value for the current platform.
                return platformValue;
            }

            // If the key is in neither dictionary, value stays null, so a value type T throws here
            // and a reference type gets null.
            return (T)value;
        }
    }
}
