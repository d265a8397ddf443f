/*
 * Lets the user spend part of their available balance against a scanned QR code. Shell navigation
 * supplies the code through the "qr" query parameter, and the page binds to itself to show the
 * balance and amount hint. Confirming checks the masked amount against its mask and the available
 * balance, then sends the spend in hundredths and opens the result page. Declining asks for
 * confirmation before returning home.
 */
using AlneTra.Carousel.Services;
using AlneTra.Models;
using AlneTra.Resources;
using Syncfusion.XForms.MaskedEdit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QRHelper = AlneTra.ZalteVan.QRHelper;

namespace AlneTra.Carousel.Views
{
    [QueryProperty("QR", "qr")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRGetAmountPage : ContentPage
    {
        public Command BackButtonCommand { get; set; } = new Command(async () =>
        {
            await NApp.GoHomePage();
        });
        /// <summary>
        /// Null or empty query values are ignored, so qrValue keeps its earlier value, which starts
        /// as "".
        /// </summary>
        public string QR { set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                qrValue = value;
            } 
        }
        private string qrValue = "";
        public string AmountHint => AppResources.Amount + " (azn)";
        public string Balance => NApp.ToDouble(CarouselServices.Fields.AvailableAmount).ToString("0.00") + "<sup>₼</sup>";
        public QRGetAmountPage()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this page's
            // properties as it loads.
            BindingContext = this;
            InitializeComponent();
        }

        private async void yesButton_Clicked(object sender, EventArgs e)
        {
            string amountValue = amount.Value + "";
            // An empty entry skips this mask check and goes straight to the balance comparison.
            if (!string.IsNullOrEmpty(amountValue) && amount.HasError)
            {
                await DisplayAlert(AppResources.warningError, AppResources.warningAmount, AppResources.warningAccept);
                amount.Value = "";
                amount.Focus();
                return;
            }
            var amountDoubleValue = NApp.ToDouble(amountValue);
            var availableDoubleValue = NApp.ToDouble(CarouselServices.Fields.AvailableAmount);
            if (amountDoubleValue > availableDoubleValue)
            {
                await DisplayAlert(AppResources.warningError, AppResources.warningAmount, AppResources.warningAccept);
                amount.Value = "";
                amount.Focus();
                return;
            }

            // The amount is sent as whole hundredths, for example 12.5 becomes "1250";
            // Convert.ToInt32 rounds rather than truncates.
            var result = await QRHelper.QRBonusSpend(qrValue, Convert.ToInt32(amountDoubleValue * 100).ToString());
            if (result.IsSuccess)
            {
                // The spend result is handed to the result page as its "irn" query value.
                await Shell.Current.GoToAsync($"QRSpendResultPage?irn={result.Result}");
            }
            else
            {
                await DisplayAlert(AppResources.warningError, AppResources.NoSpendingDone, AppResources.warningAccept);
            }
        }

        private async void noButton_Clicked(object sender, EventArgs e)
        {
            // Goes home only when the accept button is tapped.
            if (await DisplayAlert("ZalteVan", AppResources.warningQrExit, AppResources.warningAccept, AppResources.warningDecline))
                await NApp.GoHomePage();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // TabHost is looked up from the control template, so Prepare runs only when it is
            // present.
            var b = GetTemplateChild("TabHost");
            if (b != null)
                (b as Sharpnado.Tabs.TabHostView).Prepare();
        }
    }
}
