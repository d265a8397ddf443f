/*
 * Checks a password-change form in three passes, one per entry: the old password, the new password
 * and the repeated new password. Each pass sets its own helper's error flag and message, and
 * Validate reports success only when no flag is set. Every time the page appears, the entries are
 * cleared and the reset button is disabled.
 */
using Xamarin.Forms;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Carousel.Services;
using AlneTra.Resources;

namespace AlneTra.Carousel.Views
{
    public partial class ResetPasswordPage : ContentPage
    {
        public ResetPasswordPage()
        {
            // Assigned before InitializeComponent, so the elements the XAML builds inherit this
            // view model as their context.
            BindingContext = new ResetPasswordViewModel();
            InitializeComponent();
        }

        public bool Validate()
        {
            // Clearing all three flags first stops errors from an earlier call from persisting;
            // the checks below then run independently, so every failing field shows its message at
            // once.
            oldPasswordHelper.HasError = passwordHelper.HasError = password2Helper.HasError = false;

            if (string.IsNullOrWhiteSpace(oldPassword.Text))
            {
                oldPasswordHelper.HasError = true;
                oldPasswordHelper.ErrorText = AppResources.Required;
            }
            else if (oldPassword.Text.Length < 4)
            {
                oldPasswordHelper.HasError = true;
                oldPasswordHelper.ErrorText = AppResources.warningMissingPass;
            }
            else if (oldPassword.Text != CarouselServices.Fields.Password)
            {
                oldPasswordHelper.HasError = true;
                oldPasswordHelper.ErrorText = AppResources.warningWrongPassword;
            }

            if (string.IsNullOrWhiteSpace(password.Text))
            {
                passwordHelper.HasError = true;
                passwordHelper.ErrorText = AppResources.Required;
            }
            else if (password.Text.Length < 4)
            {
                passwordHelper.HasError = true;
                passwordHelper.ErrorText = AppResources.warningMissingPass;
            }

            if (string.IsNullOrWhiteSpace(password2.Text))
            {
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.Required;
            }
            else if (password2.Text.Length < 4)
            {
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.warningMissingPass;
            }
            else if (password2.Text != password.Text)
            {
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.warningPassNotMatch;
            }


            if (oldPasswordHelper.HasError || passwordHelper.HasError || password2Helper.HasError)
            {
                return false;
            }
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The form starts empty on each appearance, with the button disabled.
            oldPassword.Text = "";
            password.Text = "";
            password2.Text = "";
            resetPasswordButton.IsEnabled = false;
        }
    }
}
