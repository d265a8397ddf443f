/*
 * Runs a login screen. When the page appears it loads the stored mobile number and password into a
 * view model, binds it and highlights the label for the current language. Validate marks empty or
 * short inputs on their input layouts and, if both pass, copies them into the bound view model. It
 * relies on OnAppearing having first set BindingContext to a LoginViewModel.
 */
using AlneTra.ZalteVan.ViewModels;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.TextInputLayout;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private LoginPage BonusLogin;
        private Grid LanguageGrid;
        private Label lbLanguageAZ;
        private Label lbLanguageRU;
        private Label lbLanguageEN;
        private SvgCachedImage LogoImage;
        private SfTextInputLayout mobileHelper;
        private Entry mobile;
        private SfTextInputLayout passwordHelper;
        private Entry password;
        private Button loginButton;

        /// <summary>
        /// Created once per page and refilled from the stored fields each time the page appears.
        /// </summary>
        LoginViewModel vm = new LoginViewModel();

        public LoginPage()
        {
            InitializeComponent();
        }

        public bool Validate()
        {
            this.mobileHelper.HasError = string.IsNullOrWhiteSpace(mobile.Text);

            string pass = password.Text;
            string phone = mobile.Text;

            // Cleared first so an error from an earlier call goes away once the password is fixed.
            this.passwordHelper.HasError = false;
            // A password is rejected if it is blank or shorter than four characters: "abc" fails
            // and "abcd" passes.
            if (string.IsNullOrWhiteSpace(pass))
            {
                this.passwordHelper.HasError = true;
            }
            else if (pass.Length < 4)
            {
                this.passwordHelper.HasError = true;
            }

            // Both flags are set before this check, so both fields can show errors at the same
            // time.
            if (this.passwordHelper.HasError || this.mobileHelper.HasError)
            {
                return false;
            }

            var vm = BindingContext as LoginViewModel;
            vm.Password = password.Text;
            // Only space characters are removed, so "050 123 45 67" becomes "0501234567".
            vm.Mobile = mobile.Text.Replace(" ", "");
            return true;
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.Mobile = Services.ZalteVanServices.Fields.Mobile;
            vm.Password = Services.ZalteVanServices.Fields.Password;
            BindingContext = vm;
            // The button is disabled only when both stored values are empty.
            if (string.IsNullOrEmpty(vm.Mobile) && string.IsNullOrEmpty(vm.Password))
            {
                loginButton.IsEnabled = false;
            }
            if (LanguageGrid != null)
            {
                foreach (var view in LanguageGrid.Children)
                {
                    if (view is Label)
                    {
                        Label label = view as Label;
                        // Label text is compared with the upper-cased language, so the language
                        // "ru" matches a label reading "RU".
                        if (label.Text == NApp.Language.ToUpperInvariant())
                        {
                            label.Opacity = 1;
                        }
                        else
                        {
                            label.Opacity = 0.35;
                        }
                    }
                }
            }

        }

        private void ChangeLanguage_Tapped(object sender, EventArgs e)
        {
            foreach (var view in LanguageGrid.Children)
            {
                if (view is Label)
                {
                    Label label = view as Label;
                    // This compares references, so only the tapped label gets full opacity and the
                    // rest are dimmed as in OnAppearing.
                    if (label == sender)
                    {
                        label.Opacity = 1;
                    }
                    else
                    {
                        label.Opacity = 0.35;
                    }
                }
            }

        }
    }
}
