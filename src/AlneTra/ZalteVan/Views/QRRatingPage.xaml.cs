/*
 * Collects a star rating on a page reached through Shell navigation, whose "type" query value is
 * parsed into QRType. The submit button is enabled only while the rating is above zero. Clicking
 * it sends the rounded rating with the stored card id, then navigates to the animation page with a
 * thank-you text and a delay of 5.
 */
using AlneTra.ZalteVan.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [QueryProperty(nameof(Type), "type")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRRatingPage : ContentPage
    {
        QRType QRType;

        public string Type
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // An empty value keeps the previous QRType, but an unrecognized name resets it to
                // the enum default.
                Enum.TryParse<QRType>(value, out QRType);
            }
        }

        public Command BackButtonCommand { get; set; } = new Command(async () =>
        {
            await NApp.GoHomePage();
        });

        public QRRatingPage()
        {
            BindingContext = this;
            InitializeComponent();
        }

        private async void loginButton_Clicked(object sender, EventArgs e)
        {
            // Convert.ToInt32 rounds half to even, so a rating of 2.5 is sent as "2" and 3.5 as
            // "4".
            await ZalteVanServices.RateTransaction(new ObriLix.Models.RateTransactionCriteria
            {
                CardId = ZalteVanServices.Fields.CardId.ToString(),
                Rate = Convert.ToInt32(Rating.Value).ToString()
            });

            await Shell.Current.GoToAsync($"{"AnimationPage"}?description={AlneTra.Resources.AppResources.RateUsThanks}&delay={5}");
        }

        private void Rating_ValueChanged(object sender, Syncfusion.SfRating.XForms.ValueEventArgs e)
        {
            // The button follows the rating, so clearing the stars back to zero disables it again.
            loginButton.IsEnabled = e.Value > 0;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The result is null when no control template supplies "TabHost", so Prepare is
            // skipped then.
            var templateChild = GetTemplateChild("TabHost");
            if (templateChild != null)
            {
                (templateChild as Sharpnado.Tabs.TabHostView).Prepare();
            }
        }
    }
}
