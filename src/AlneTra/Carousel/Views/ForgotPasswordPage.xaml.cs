/*
 * Code-behind for a password-reset page: it binds a ForgotPasswordViewModel, clears the mobile
 * entry and disables the button on each appearance, and Validate copies a digits-only mobile
 * number into the view model.
 */
using AlneTra.Carousel.ViewModels;
using AlneTra.Utility;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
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
            mobileHelper.HasError = string.IsNullOrWhiteSpace(mobile.Text);
            // Keeps only digits, so "(555) 123-4567" becomes "5551234567"; a null Text counts as
            // empty.
            string mobileText = new string((mobile.Text ?? "").ToString().Where(x => char.IsDigit(x)).ToArray());

            // On failure the view model's Mobile keeps its previous value.
            if (mobileHelper.HasError) { return false; }

            (BindingContext as ForgotPasswordViewModel).Mobile = mobileText;

            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            TrackingManager.TrackPage("Page" + GetType().Name);

            mobile.Text = "";
            newPasswordButton.IsEnabled = false;
        }

        void SwipeGestureRecognizer_Swiped()
        {

        }
    }
}
