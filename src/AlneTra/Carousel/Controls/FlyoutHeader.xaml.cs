/*
 * Fills the Shell flyout header's view model from CarouselServices.Fields and app resources, and
 * closes the flyout when its button or tap gesture fires.
 */
using AlneTra.Carousel.Services;
using AlneTra.Carousel.ViewModels;
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutHeader : ContentView
    {
        public FlyoutHeader()
        {
            // Assigned before InitializeComponent so bindings created there pick up these values;
            // IsLoggedIn is true only for a positive CustomerId, so 0 reads as logged out.
            BindingContext = new FlyoutHeaderViewModel
            {
                BalanceText = CarouselServices.Fields.BalanceText,
                BalanceLabel = AlneTra.Resources.AppResources.BalanceDescription,
                UserName = CarouselServices.Fields.FullName,
                MenuCaption = AlneTra.Resources.AppResources.MenuTitle,
                IsLoggedIn = CarouselServices.Fields.CustomerId > 0,
            };
            InitializeComponent();
        }

        /// <summary>
        /// Reaches the view model through Shell.Current.FlyoutHeader rather than this, adding 1 to
        /// Balance on each elapsed event.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            (((Shell.Current.FlyoutHeader) as FlyoutHeader).BindingContext as FlyoutHeaderViewModel).Balance += 1;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            Shell.Current.FlyoutIsPresented = false;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Same effect as Button_Clicked.
            Shell.Current.FlyoutIsPresented = false;
        }
    }
}
