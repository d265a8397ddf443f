/*
 * Page that collects a mobile number, checks its length and passes the number, with spaces
 * removed, to its view model.
 */
using AlneTra.ZalteVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            BindingContext = new ForgotPasswordViewModel();
            InitializeComponent();
        }

        public bool Validate()
        {
            // Spaces are removed before counting, so "912 345 678" becomes nine characters and
            // passes. Only the length is checked, not which characters are used.
            mobileHelper.HasError = string.IsNullOrWhiteSpace(mobile.Text) || mobile.Text.Replace(" ", "").Length != 9;

            if (mobileHelper.HasError)
                return false;

            (BindingContext as ForgotPasswordViewModel).Mobile = mobile.Text.Replace(" ", "");

            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so the field starts empty and the button starts disabled
            // each time the page is shown.
            mobile.Text = "";
            newPasswordButton.IsEnabled = false;
        }
    }
}
