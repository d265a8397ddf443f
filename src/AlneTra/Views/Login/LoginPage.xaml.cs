/*
 * Login page code-behind that gets its view model from the Splat locator, gives it a reference to
 * the page, and listens for that view model's "ShowPrivacy" message. On that message it offers the
 * terms or GDPR documents in an action sheet and opens the chosen one as a modal page. The page
 * swallows the hardware back button and copies the mobile and password values from shared carousel
 * fields each time it appears. A private helper reads an embedded HTML resource, preferring a
 * culture-specific file, and shows it in a Syncfusion popup that is created on first use and
 * reused after that.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using AlneTra.Resources;
using AlneTra.ViewModels.Forms;
using AlneTra.Views.StaticDocs;
using Splat;


namespace AlneTra.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Resolved from the Splat locator when the page instance is created, before the
        /// constructor body runs, so the constructor can hand the page to it.
        /// </summary>
        internal LoginPageViewModel ViewModel { get; set; } =
            Locator.Current.GetService<LoginPageViewModel>();

        /// <summary>
        /// Created and styled on the first ShowHTML call, then reused by later calls.
        /// </summary>
        private Syncfusion.XForms.PopupLayout.SfPopupLayout popupLayout;
        private WebView webView;

        public LoginPage()
        {
            var language = NApp.Language;
            var id = Thread.CurrentThread.ManagedThreadId;
            var name = Thread.CurrentThread.Name;
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiculture = Thread.CurrentThread.CurrentUICulture;
            // Assigned before InitializeComponent, so the view model already holds this page when
            // the XAML tree is built.
            ViewModel.VisualElement = this;
            InitializeComponent();
            var density = NApp.Device.Density;
            var width = NApp.Device.Width;
            var pd = NApp.Device.WidthPD;
            MessagingCenter.Subscribe<LoginPageViewModel>
            (
                this,
                "ShowPrivacy",
                async (vm) =>
                {
                    // The action sheet returns the text of the tapped button, so the checks below
                    // compare against the same localized strings; tapping Cancel matches neither
                    // check and only clears IsBusy.
                    var result = await DisplayActionSheet(
                        AppResources.Privacy,
                        AppResources.Cancel, null, AppResources.TOS,
                        AppResources.GDPR);

                    if (result == AppResources.TOS)
                    {
                        await Shell.Current.Navigation.PushModalAsync(
                            new StaticDoc(result, "TOS"));
                    }

                    if (result == AppResources.GDPR)
                    {
                        await Shell.Current.Navigation.PushModalAsync(
                            new StaticDoc(result, "GDPR"));
                    }

                    // Runs after the chosen page has been pushed, or straight away on cancel, so
                    // the view model leaves its busy state either way.
                    vm.IsBusy = false;
                });
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the back button cannot leave the
        /// login page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async Task ShowHTML(string htmlName, string headerTitle)
        {
            if (popupLayout == null)
            {
                popupLayout = new Syncfusion.XForms.PopupLayout.SfPopupLayout
                {
                    ClosePopupOnBackButtonPressed = true
                };
                popupLayout.Padding = new Thickness(0);
                popupLayout.Margin = new Thickness(0);
                popupLayout.PopupView.AcceptButtonText = AppResources.Ok;
                popupLayout.PopupView.DeclineButtonText = AppResources.Cancel;
                popupLayout.PopupView.ShowCloseButton = false;
                popupLayout.PopupView.AnimationMode =
                    Syncfusion.XForms.PopupLayout.AnimationMode.SlideOnBottom;
                popupLayout.PopupView.AnimationEasing =
                    Syncfusion.XForms.PopupLayout.AnimationEasing.SinIn;
                popupLayout.PopupView.AnimationDuration = 300;
                popupLayout.PopupView.BackgroundColor =
                    (Color) Application.Current.Resources["NebulaMainColor"];
            }

            if (webView == null)
            {
                webView = new WebView();
            }

            var htmlSource = new HtmlWebViewSource();
            var assembly = GetType().GetTypeInfo().Assembly;
            var culture = AppResources.Culture.TwoLetterISOLanguageName;
            // The resource name uses the assembly's simple name, which is the text before the
            // first comma of FullName. For htmlName "Terms" and culture "en" it becomes "<simple
            // name>.Content.Terms_en.html".
            string filePath = $"{assembly.FullName.Substring(0, assembly.FullName.IndexOf(","))}.Content.{htmlName}_{culture}.html";
            Stream stream = assembly.GetManifestResourceStream(filePath);

            // A using block accepts a null stream and simply skips disposal, so a missing resource
            // only leaves Html unset.
            using (stream)
            {
                if (stream != null)
                    using (var reader = new StreamReader(stream))
                    {
                        htmlSource.Html = await reader.ReadToEndAsync();
                    }
            }

            // If there is no localized file, or it is empty, the helper falls back to the same
            // name without a culture suffix.
            if (string.IsNullOrEmpty(htmlSource.Html))
            {
                filePath = $"{assembly.FullName.Substring(0, assembly.FullName.IndexOf(","))}.Content.{htmlName}.html";
                stream = assembly.GetManifestResourceStream(filePath);
                using (stream)
                {
                    if (stream != null)
                        using (var reader = new StreamReader(stream))
                        {
                            htmlSource.Html = await reader.ReadToEndAsync();
                        }
                }
            }

            // If neither file yields any text, the error is reported and no popup is shown.
            if (string.IsNullOrEmpty(htmlSource.Html))
            {
                NApp.Error($"{htmlName} Not Found");
                return;
            }

            webView.Source = htmlSource;
            // The template returns the same cached WebView every time, so each call reuses one
            // control with the new source.
            var template1 = new DataTemplate(() => webView);
            popupLayout.PopupView.ContentTemplate = template1;

            var template2 = new DataTemplate(() => new Label
            {
                Text = headerTitle,
                FontAttributes = FontAttributes .Bold,
                BackgroundColor = (Color) Application.Current.Resources["NebulaMainColor"],
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            });
            popupLayout.PopupView.HeaderTemplate = template2;

            var template3 = new DataTemplate(() =>
            {
                var lbl = new Label()
                {
                    Text = AppResources.Ok,
                    FontAttributes = FontAttributes .Bold,
                    BackgroundColor = (Color) Application.Current.Resources["NebulaMainColor"],
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                };
                // The OK label closes the popup when tapped, because the close button was turned
                // off when the popup was set up.
                var tg = new TapGestureRecognizer();
                tg.Tapped += (s, e) =>
                {
                    popupLayout.IsOpen = false;
                };
                lbl.GestureRecognizers.Add(tg);
                return lbl;
            });
            popupLayout.PopupView.FooterTemplate = template3;
            // The true argument asks the popup layout for full-screen display.
            popupLayout.Show(true);
        }

        private void Login_Clicked(object sender, System.EventArgs e)
        {
            // Each entry is switched off and straight back on, so both end up enabled; nothing
            // else happens in this handler.
            MobileEntry.IsEnabled = false;
            MobileEntry.IsEnabled = true;
            PasswordEntry.IsEnabled = false;
            PasswordEntry.IsEnabled = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The tracked name is "Page" plus the runtime type name, for example "PageLoginPage".
            Utility.TrackingManager.TrackPage($"Page{GetType().Name}");
            // These run on every appearance, so returning to the page overwrites whatever was
            // typed with the shared field values.
            ViewModel.Mobile = Carousel.Services.CarouselServices.Fields.Mobile;
            ViewModel.Password = Carousel.Services.CarouselServices.Fields.Password;
        }
    }
}
