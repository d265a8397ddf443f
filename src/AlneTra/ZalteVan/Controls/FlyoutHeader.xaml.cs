/*
 * Builds a view model for the flyout header from the current account fields and localized strings,
 * then binds it to the header. Tapping or clicking closes the flyout.
 */
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Resources;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.ViewModels;

namespace AlneTra.ZalteVan.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutHeader : ContentView
    {
        public FlyoutHeader()
        {
            // IsLoggedIn is true only for a positive CustomerId, so zero or negative counts as
            // logged out.
            var model = new FlyoutHeaderViewModel
            {
                BalanceText = ZalteVanServices.Fields.BalanceText,
                BalanceLabel = AppResources.BalanceDescription,
                UserName = ZalteVanServices.Fields.FullName,
                MenuCaption = AppResources.MenuTitle,
                IsLoggedIn = ZalteVanServices.Fields.CustomerId > 0,
            };
            // Set before InitializeComponent, so the XAML bindings resolve against this model.
            BindingContext = model;
            InitializeComponent();
        }

        /// <summary>
        /// Adds one to Balance on whichever header Shell.Current shows, not necessarily this
        /// instance.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ((Shell.Current.FlyoutHeader as FlyoutHeader).BindingContext as FlyoutHeaderViewModel).Balance += 1;
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // Hides the flyout menu.
            Shell.Current.FlyoutIsPresented = false;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Same effect as the button.
            Shell.Current.FlyoutIsPresented = false;
        }
    }
}
