/*
 * Registration popup page that takes the login view model from the Splat locator and points it
 * back at this page. It logs each appearance, stops hardware back navigation and sends both
 * buttons to absolute shell routes.
 */
using AlneTra.Utility;
using AlneTra.ViewModels.Forms;

using Splat;

using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using static Splat.DependencyResolverMixins;

namespace AlneTra.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class RegistrationPopupPage : ContentPage
    {

        internal LoginPageViewModel ViewModel { get; set; } = Locator.Current.GetService<LoginPageViewModel>();
        public RegistrationPopupPage()
        {
            ViewModel.VisualElement = this;
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The logged name is the runtime type name with a prefix, for example
            // "PageRegistrationPopupPage".
            TrackingManager.TrackPage($"Page{GetType().Name}");
            
        }



        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so default back navigation does not run.
            return true;
        }

        private void btRegister_Clicked(object sender, EventArgs e)
        {
        
            // The triple slash makes LoginPage the new root, replacing the stack; the task is not
            // awaited.
            Shell.Current.GoToAsync($"///LoginPage");
        }

        private void btResetPassword_Clicked(object sender, EventArgs e)
        {
            
          // Same absolute route form, with ForgotPasswordPage placed on top of LoginPage.
          Shell.Current.GoToAsync($"///LoginPage/ForgotPasswordPage");
        }
    }
}
