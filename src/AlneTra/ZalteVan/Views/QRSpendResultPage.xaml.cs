/*
 * Shows the result page after a QR spend, reached through Shell navigation that supplies an "irn"
 * query value. The page binds to itself, so the unescaped IRN reaches the XAML through
 * property-change notification, and its commands lead home or to the rating page.
 */
using System;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Views;

namespace AlneTra.ZalteVan.Views
{
    [QueryProperty(nameof(IRN), "irn")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRSpendResultPage : ContentPage
    {
        public string IRN
        {
            get => irn;
            set
            {
                // Null or empty values are ignored, so an earlier IRN is kept; otherwise "A%20B"
                // becomes "A B".
                if (string.IsNullOrEmpty(value))
                    return;

                irn = Uri.UnescapeDataString(value ?? string.Empty);
                OnPropertyChanged(nameof(IRN));
            }
        }
        string irn;
        public Command BackButtonCommand { get; set; } = new Command(async () =>
        {
            await NApp.GoHomePage();
        });
        public QRSpendResultPage()
        {
            // Set before InitializeComponent so XAML bindings resolve against this page.
            BindingContext = this;
            InitializeComponent();
        }
        private async void loginButton_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync($"QRRatingPage");
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            var tabHost = GetTemplateChild("TabHost");
            // GetTemplateChild gives null when the template has no "TabHost" part, and preparation
            // is then skipped.
            if (tabHost != null)
            {
                (tabHost as Sharpnado.Tabs.TabHostView).Prepare();
            }
        }
    }
}
