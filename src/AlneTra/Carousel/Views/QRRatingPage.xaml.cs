/*
 * Shows a star rating for a card, submits it, and then shows a thank-you animation. Picking a
 * rating above zero enables the submit button. Its click handler sends the rounded rating with the
 * stored card id, then navigates to AnimationPage with a message and delay.
 */
using System;

using Carousel.Models;
using AlneTra.Carousel.Services;
using Sharpnado.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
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
                // An empty query value keeps the previous QRType, while an unparseable one resets
                // it to the enum default.
                if (string.IsNullOrEmpty(value))
                    return;

                Enum.TryParse(value, out QRType);
            }

        }

        public Command BackButtonCommand { get; set; } = new Command(async () =>
        {
            await NApp.GoHomePage();
        });

        public QRRatingPage()
        {
            // Set before InitializeComponent so XAML bindings such as BackButtonCommand resolve
            // against this page.
            BindingContext = this;
            InitializeComponent();
        }

        async void loginButton_Clicked(object sender, EventArgs e)
        {
            var criteria = new RateTransactionCriteria()
            {
                CardId = CarouselServices.Fields.CardId.ToString(),
                Rate = Convert.ToInt32(Rating.Value).ToString()
            };
            await CarouselServices.RateTransaction(criteria);
            var description = AlneTra.Resources.AppResources.RateUsThanks;
            var delay = 5;
            // The thanks text and a five-unit delay travel to AnimationPage as query parameters.
            await Shell.Current.GoToAsync($"{nameof(AnimationPage)}?description={description}&delay={delay}");
        }

        void Rating_ValueChanged(object sender, Syncfusion.SfRating.XForms.ValueEventArgs e)
        {
            loginButton.IsEnabled = e.Value > 0;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The template child may be absent, so Prepare runs only when it exists.
            var TabHost = this.GetTemplateChild("TabHost");
            if (TabHost != null)
                (TabHost as TabHostView).Prepare();
        }
    }


}
