/*
 * Change-password page: it checks the current password, the new password and its confirmation, and
 * shows errors through each field's input-layout helper. Validate returns whether all three fields
 * pass. OnAppearing clears the fields and disables the reset button each time the page is shown.
 */
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Resources;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {

        public ResetPasswordPage()
        {
            // The view model is assigned before InitializeComponent, so the bindings built from
            // the XAML find it already in place.
            BindingContext = new ResetPasswordViewModel();

            InitializeComponent();
        }

        public bool Validate()
        {
            // Clearing all flags first stops errors from an earlier call from persisting. The
            // three fields are then checked independently, so every error shows at once.
            oldPasswordHelper.HasError = passwordHelper.HasError = password2Helper.HasError = false;

            // required
            if (string.IsNullOrWhiteSpace(oldPassword.Text))
            {
                oldPasswordHelper.HasError = true;
                oldPasswordHelper.ErrorText = AppResources.Required;
            }
            // min length
            else if (oldPassword.Text.Length < 4)
            {
                // Length is counted on the raw text: "abc" (3) fails and "abcd" passes. A
                // whitespace-only entry is already caught as missing above.
                oldPasswordHelper.HasError = true;
                oldPasswordHelper.ErrorText = AppResources.warningMissingPass;
            }
            //Current Pass
            else if (oldPassword.Text != ZalteVanServices.Fields.Password)
            {
                // This runs only when the entry is present and long enough, and compares it
                // exactly with the stored password.
                oldPasswordHelper.HasError = true;
                oldPasswordHelper.ErrorText = AppResources.warningWrongPassword;
            }


            // required
            if (string.IsNullOrWhiteSpace(password.Text))
            {
                passwordHelper.HasError = true;
                passwordHelper.ErrorText = AppResources.Required;
            }
            // min length
            else if (password.Text.Length < 4)
            {
                passwordHelper.HasError = true;
                passwordHelper.ErrorText = AppResources.warningMissingPass;
            }

            // required
            if (string.IsNullOrWhiteSpace(password2.Text))
            {
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.Required;
            }
            // min length
            else if (password2.Text.Length < 4)
            {
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.warningMissingPass;
            }
            //matching passwords
            else if (password.Text != password2.Text)
            {
                // A mismatch is reported only on the confirmation field, not on the new password.
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.warningPassNotMatch;
            }

            // True only when none of the three helpers holds an error.
            if (oldPasswordHelper.HasError || passwordHelper.HasError || password2Helper.HasError)
            {
                return false;
            }

            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Entries from an earlier visit are wiped.
            oldPassword.Text = "";
            password.Text = "";
            password2.Text = "";
            resetPasswordButton.IsEnabled = false;
        }
    }
}
