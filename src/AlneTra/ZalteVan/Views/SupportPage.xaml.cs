/*
 * Support screen where the user can, after confirming, dial a number, or mail a message through
 * ZalteVanServices. Each time it appears, it sets the shared tab index to 3, prepares the
 * template's tab host if present, and pre-fills the email field from the service's stored address.
 * Sending checks both fields, calls SendMail, and on success confirms and navigates home;
 * otherwise it shows the returned message.
 */
using AlneTra.ZalteVan.Services;
using AlneTra.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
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
            // GetTemplateChild returns null when the control template has no element named
            // "TabHost", so the tab setup is then skipped.
            var tabHost = base.GetTemplateChild("TabHost");
            if(tabHost != null)
            {
                GlobalResources.Current.TabIndex = 3;
                global::Extensions.Prepare(tabHost as Sharpnado.Tabs.TabHostView);
            }
            // This runs on every appearance, so an address the user typed is overwritten when the
            // page is shown again.
            email.Text = ZalteVanServices.Fields.Email;
        }
        private async void CallUsTapped(object sender, EventArgs e)
        {
            // With both accept and cancel texts, DisplayAlert returns true only when the accept
            // button is pressed.
            if(await Shell.Current.DisplayAlert(AlneTra.Resources.AppResources.warningInfo, AlneTra.Resources.AppResources.warningCallQuestion, AlneTra.Resources.AppResources.warningAccept, AlneTra.Resources.AppResources.warningDecline))
            {
                //Telefon açr,
                PhoneDialer.Open("*5555");
            }
        }

        private async void sendButton_Clicked(object sender, EventArgs e)
        {
            // Only emptiness is checked here, not the address format.
            if (string.IsNullOrWhiteSpace(email.Text))
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningNotValidMail, AlneTra.Resources.AppResources.warningAccept);
                return;
            }
            if(string.IsNullOrWhiteSpace(message.Text) || message.Text.Length < 1)
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningMissingField, AlneTra.Resources.AppResources.warningAccept);
                return;
            }
            var op = await ZalteVanServices.SendMail(new ObriLix.Models.SendMailModel() { From = email.Text, Body = message.Text, Subject = AlneTra.Resources.AppResources.txtMailTitle, To = AlneTra.Resources.AppResources.txtMailReceiver});
            if (op != null && op.IsSuccess)
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningInfo, AlneTra.Resources.AppResources.warningSupportSuccess, AlneTra.Resources.AppResources.warningAccept);
                await NApp.GoHomePage();
            }
            else
            {
                // When op is null, the alert shows no message text.
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, op?.Message, AlneTra.Resources.AppResources.warningAccept);
            }
        }
    }
}
