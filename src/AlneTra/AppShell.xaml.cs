/*
 * Acts as the app's Xamarin.Forms Shell. The constructor maps route names to page types, registers
 * each one with Shell routing, and then binds the shell to itself so XAML can reach ExecuteLogout.
 * The menu handlers reset the shared tab indices in GlobalResources and go to the login route;
 * logout also calls CarouselServices.Logout first. The flyout is closed whenever a navigation
 * starts.
 */
using AlneTra.Carousel.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra
{
    public partial class AppShell : Shell
    {
        public ICommand ExecuteLogout
        {
            get
            {
                // A new Command is built on every read, and the relative route "main/login" is
                // resolved from the current location.
                return new Command(async () =>
                {
                    await GoToAsync("main/login");
                }
                );
            }
        }

        private readonly Random rand = new Random();

        /// <summary>
        /// Filled once by RegisterRoutes; a duplicate key would make Add throw before any route is
        /// registered.
        /// </summary>
        public Dictionary<string, System.Type> Routes { get; } = new Dictionary<string, System.Type>();
        public AppShell()
        {
            InitializeComponent();

            // Relative routes such as "PedometerPage" resolve only after this registration.
            RegisterRoutes();

            // Binding to itself lets XAML bind to ExecuteLogout.
            BindingContext = this;
        }

        private void RegisterRoutes()
        {
            Routes.Add("notifications", typeof(Views.Notification.SocialNotificationPage));
            Routes.Add("qrReader", typeof(Views.QR.QRReaderPage));
            Routes.Add("campaignDetails", typeof(Views.DetailPage));
            Routes.Add("CampaignPrizeListPage", typeof(Carousel.Views.CampaignPrizeListPage));
            Routes.Add("staticDocs", typeof(Views.StaticDocs.StaticDoc));
            Routes.Add("transactions", typeof(Views.History.TransactionHistoryPage));
            Routes.Add("RoomBookingPage", typeof(Views.MerchantDetail.RoomBookingPage));
            Routes.Add("ForgotPasswordPage", typeof(Carousel.Views.ForgotPasswordPage));
            Routes.Add("WalletPage", typeof(Carousel.Views.WalletPage));
            Routes.Add("PedometerPage", typeof(Carousel.Views.PedometerPage));

            foreach (var route in Routes)
            {
                Routing.RegisterRoute(route.Key, route.Value);
            }
        }

        async void LogoutMenu_Clicked(object sender, EventArgs e)
        {
            // Both indices go to 0 so the shared tab state points at the first tab.
            AlneTra.GlobalResources.Current.TabIndex = 0;
            AlneTra.GlobalResources.Current.PreviousTabIndex = 0;
            // Logout runs before navigating; RegisterMenu_Clicked only resets the tabs.
            CarouselServices.Logout();
            await Shell.Current.GoToAsync("//LoginPage");
        }
        internal void SetCurrentItemToMain()
        {
            // mainPage is named in XAML; setting CurrentItem switches to it without a route.
            CurrentItem = mainPage;
        }

        async void RegisterMenu_Clicked(object sender, EventArgs e)
        {
            AlneTra.GlobalResources.Current.TabIndex = 0;
            AlneTra.GlobalResources.Current.PreviousTabIndex = 0;
            await Shell.Current.GoToAsync("//LoginPage");
        }

        protected override void OnNavigating(ShellNavigatingEventArgs e)
        {

            // With no active shell, this returns without calling base.
            if (Current == null)
                return;

            Current.FlyoutIsPresented = false;

            base.OnNavigating(e);
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        internal void GoToMainPage()
        {
            //Go back to main tab page
            CurrentItem = mainPage;
        }

        private void PedometerMenu_Clicked(object sender, EventArgs e)
        {
            // Pushes the registered PedometerPage route with animation.
            Shell.Current.GoToAsync("PedometerPage", true);
        }
    }
}
