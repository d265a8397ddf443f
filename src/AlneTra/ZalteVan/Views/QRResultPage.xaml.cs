/*
 * Shows a QR payment result: the shell route supplies an amount that the page reformats for
 * binding, and its buttons navigate home or to the rating page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(Amount), "amount")]
	public partial class QRResultPage : ContentPage
	{
        string amount;
        public string Amount
        {
            get => amount;
            set {

                // Null or empty query values leave the previous amount unchanged.
                if(string.IsNullOrEmpty(value))
                    return;

                // The value arrives URI-escaped, so it is unescaped before parsing; "0.00" gives
                // two decimals, e.g. 12.5 becomes "12.50".
                amount = NApp.ToDecimalFromBankNotation(Uri.UnescapeDataString(value)).ToString("0.00");
                OnPropertyChanged(nameof(Amount));
            }
        }
        
        public Command BackButtonCommand { get; set; } = new Command(async () =>
        {
            await NApp.GoHomePage();
        });

        public QRResultPage()
		{
            // Set before InitializeComponent so XAML bindings resolve against this page.
            BindingContext = this;
			InitializeComponent();
		}

        private async void loginButton_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync(nameof(Views.QRRatingPage));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Null when the control template has no TabHost part, which the check skips.
            var tabview = this.GetTemplateChild("TabHost");
            if (tabview != null)
            {
                (tabview as Sharpnado.Tabs.TabHostView).Prepare();
            }
        }
    }
}
