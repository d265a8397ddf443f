/*
 * Lets the user reach support by phone or by mail. Each time the page appears, it sets the shared
 * tab index to 3 and prepares the tab host if the page template has one, then fills the email
 * field from the stored fields. Sending checks the email and the message, mails them through
 * CarouselServices, and then either confirms and returns home or shows the returned error.
 */
using AlneTra.Carousel.Services;
using AlneTra.Carousel.Views;
using AlneTra.Models;
using AlneTra.Resources;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : ContentPage
    {
        public SupportPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // GetTemplateChild gives null when the control template has no element named TabHost,
            // and tab setup is then skipped.
            var tabHost = GetTemplateChild("TabHost");
            if (tabHost != null)
            {
                GlobalResources.Current.TabIndex = 3;
                (tabHost as Sharpnado.Tabs.TabHostView).Prepare();
            }

            // This runs on every appearance, so an edited email is replaced by the stored value.
            email.Value = CarouselServices.Fields.Email;
        }

        private async void CallUsTapped(object sender, System.EventArgs e)
        {
            // DisplayAlert with accept and cancel buttons returns true only for the accept choice,
            // so the dialer opens only after confirmation.
            if (await Shell.Current.DisplayAlert(AppResources.warningInfo, AppResources.warningCallQuestion, AppResources.warningAccept, AppResources.warningDecline))
            {
                PhoneDialer.Open("*5050");
            }
        }

        private async void sendButton_Clicked(object sender, EventArgs e)
        {
            // The null test comes before ToString, so a missing value is reported instead of
            // throwing.
            if (email.HasError || email.Value == null || string.IsNullOrWhiteSpace(email.Value.ToString()))
            {
                await DisplayAlert(AppResources.warningError, AppResources.warningNotValidMail, AppResources.warningAccept);
                return;
            }

            if (string.IsNullOrWhiteSpace(message.Text) || message.Text.Length < 1)
            {
                await DisplayAlert(AppResources.warningError, AppResources.warningMissingField, AppResources.warningAccept);
                return;
            }

            OperationResult<string> result = await CarouselServices.SendMail(new global::Carousel.Models.SendMailModel
            {
                From = email.Value.ToString(),
                Body = message.Text,
                Subject = AppResources.txtMailTitle,
                To = AppResources.txtMailReceiver
            });

            if (result != null && result.IsSuccess)
            {
                await DisplayAlert(AppResources.warningInfo, AppResources.warningSupportSuccess, AppResources.warningAccept);
                await NApp.GoHomePage();
            }
            else
            {
                // A null result also lands here, and the alert then gets a null message.
                await DisplayAlert(AppResources.warningError, result?.Message, AppResources.warningAccept);
            }
        }
    }
}
