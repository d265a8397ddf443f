/*
 * Turns a scanned QR payload and a typed amount into a bonus spend request. The QR value arrives
 * as the "qr" Shell query parameter. The page checks the amount against
 * ZalteVanServices.Fields.AvailableAmount and sends it through QRHelper.QRBonusSpend. A successful
 * spend opens QRSpendResultPage. The text handler limits what can be typed, and the Yes handler
 * checks the value again before sending.
 */
using AlneTra.ZalteVan.Services;
using AlneTra.Models;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(QR), "qr")]
    public partial class QRGetAmountPage : ContentPage
    {
        /// <summary>
        /// Payload passed to QRBonusSpend; stays empty until the "qr" query parameter supplies a
        /// value.
        /// </summary>
        string qrValue = "";

        public string QR
        {
            set
            {
                // Null or empty values are ignored, so an earlier payload is kept.
                if (string.IsNullOrEmpty(value)) return;
                qrValue = value.Replace('|', '%');
            }
        }

        public string AmountHint
        {
            get { return AlneTra.Resources.AppResources.Amount + " (azn)"; }
        }

        public string Balance
        {
            get
            {
                // Formats with two decimals plus superscript manat markup, e.g. 5 becomes
                // "5.00<sup>₼</sup>".
                return NApp.ToDouble(ZalteVanServices.Fields.AvailableAmount).ToString("0.00") + "<sup>₼</sup>";
            }
        }

        public Command BackButtonCommand { get; set; } = new Command(async () =>
        {
            await NApp.GoHomePage();
        });

        public QRGetAmountPage()
        {
            // Set before InitializeComponent so bindings declared in XAML resolve against this
            // page's properties.
            BindingContext = this;
            InitializeComponent();
        }

        /// <summary>
        /// Checks run in this order: empty text, a non-positive amount, then an amount above the
        /// available balance. Each failure shows the same warning, clears the field and refocuses
        /// it.
        /// </summary>
        private async void yesButton_Clicked(object sender, EventArgs e)
        {
            string amountStr = amount.Text;

            if (string.IsNullOrEmpty(amountStr))
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningAmount, AlneTra.Resources.AppResources.warningAccept);
                amount.Text = "";
                amount.Focus();
                return;
            }

            double amountDouble = NApp.ToDouble(amountStr);

            if (amountDouble <= 0)
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningAmount, AlneTra.Resources.AppResources.warningAccept);
                amount.Text = "";
                amount.Focus();
                return;
            }

            double availableAmount = NApp.ToDouble(ZalteVanServices.Fields.AvailableAmount);

            if (amountDouble > availableAmount)
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningAmount, AlneTra.Resources.AppResources.warningAccept);
                amount.Text = "";
                amount.Focus();
                return;
            }

            // Sends the amount as whole hundredths, so 12.34 becomes "1234". Convert.ToInt32
            // rounds any floating-point error to the nearest integer.
            OperationResult<string> result = await QRHelper.QRBonusSpend(qrValue, Convert.ToInt32(amountDouble * 100).ToString());

            if (result.IsSuccess)
            {
                // The result string becomes the "irn" query parameter of QRSpendResultPage.
                await Shell.Current.GoToAsync($"{nameof(QRSpendResultPage)}?irn={result.Result}");
            }
            else
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.NoSpendingDone, AlneTra.Resources.AppResources.warningAccept);
            }
        }

        private async void noButton_Clicked(object sender, EventArgs e)
        {
            bool dResult = await DisplayAlert("ZalteVan", AlneTra.Resources.AppResources.warningQrExit, AlneTra.Resources.AppResources.warningAccept, AlneTra.Resources.AppResources.warningDecline);
            // Only the accept button leaves for the home page. Declining keeps the entered amount.
            if (dResult) await NApp.GoHomePage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var template = GetTemplateChild("TabHost");
            if (template != null) global::Extensions.Prepare(template as Sharpnado.Tabs.TabHostView);
        }

        /// <summary>
        /// Allows at most three integer digits and two decimals, with '.' or ',' as the separator.
        /// Setting Text raises this handler again, so each branch returns after rewriting.
        /// </summary>
        private void amount_TextChanged(object sender, TextChangedEventArgs e)
        {
            var maxIntegerLengh = 3;
            var maxDecimalLengh = 2;

            var dotIndex = e.NewTextValue.IndexOfAny(new char[] { '.', ',' });
            var integerLength = dotIndex > -1 ? dotIndex : e.NewTextValue.Length;
            if (integerLength > maxIntegerLengh)
            {
                // Drops the extra integer digits but keeps the decimal part. For "1234.5",
                // dotIndex is 4, giving "123" + ".5" = "123.5".
                var text = e.NewTextValue.Substring(0, maxIntegerLengh) + ((dotIndex < 0) ? "" : e.NewTextValue.Substring(dotIndex));
                amount.Text = text;
                amount.SelectionLength = text.Length;
                return;
            }

            if (dotIndex > -1 && (e.NewTextValue.Length - 1) - dotIndex > maxDecimalLengh)
            {
                // For "12.345", dotIndex is 2 and three decimals follow, so Substring(0, 5) gives
                // "12.34".
                var text = e.NewTextValue.Substring(0, dotIndex + maxDecimalLengh + 1);
                amount.Text = text;
                amount.SelectionLength = text.Length;
                return;
            }
        }
    }
}
