/*
 * Shows an amount passed through the Shell "amount" query parameter, formatted to two decimals,
 * with the page as its own binding context. A back command returns home, a button opens the rating
 * page, and the tab host is prepared on each appearance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(Amount), "amount")]
    public partial class QRResultPage : ContentPage
    {
        private string amount;
        public string Amount
        {
            get => amount;
            set
            {
                // A null or empty value is ignored, so the previous amount stays.
                if (string.IsNullOrEmpty(value)) return;
               
                // The decoded value is parsed as a decimal and printed with two decimals, so 12.5
                // becomes "12.50".
                amount = NApp.ToDecimalFromBankNotation(Uri.UnescapeDataString(value ?? string.Empty))
                    .ToString("0.00");
                // The backing field is set directly, so bindings update only through this
                // notification.
                OnPropertyChanged(nameof(Amount));
            }
        }
        public Command BackButtonCommand { get; set; } = new Command(async () =>
            await NApp.GoHomePage());

        public QRResultPage()
        {
            // Bindings declared in XAML resolve against this page's own properties.
            this.BindingContext = this;
            InitializeComponent();
        }

        private async void loginButton_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("QRRatingPage");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // When no "TabHost" child is found, Prepare is skipped.
            var tabHostChild = this.GetTemplateChild("TabHost");
            if (tabHostChild != null)
                (tabHostChild as Sharpnado.Tabs.TabHostView).Prepare();
        }
    }
}
