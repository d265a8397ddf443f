/*
 * Sets up the app's Shell: it reads login state from the stored customer id, registers routes for
 * pages pushed on top of the shell items, and removes flyout items meant only for the other login
 * state. Whenever the flyout opens for a logged-in customer, the header is rebound to a new view
 * model built from the stored customer fields. Navigation is cancelled while the current page is
 * busy, and switching sections pops the navigation stack back to its root. Menu handlers reset the
 * tab indexes before going to the absolute login route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AlneTra.Resources;
using AlneTra.ZalteVan.Views;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.ViewModels;

namespace AlneTra.ZalteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class BonusShell : Shell
    {
        public bool IsLoggedIn { get; set; }

        /// <summary>
        /// Item titles are matched against these localized strings, so items with these titles are
        /// kept only while logged out.
        /// </summary>
        System.Collections.Generic.List<string> PublicMenus = new System.Collections.Generic.List<string> { AlneTra.Resources.AppResources.SignupButton };
        
        /// <summary>
        /// Items with these titles are kept only while logged in; titles in neither list are always
        /// kept.
        /// </summary>
        System.Collections.Generic.List<string> PrivateMenus = new System.Collections.Generic.List<string> 
        { 
            AlneTra.Resources.AppResources.MenuExit, AlneTra.Resources.AppResources.TabBonusPage, AlneTra.Resources.AppResources.TabProfilePage
        };

        public BonusShell()
        {

            // A customer id of zero or less counts as logged out. IsLoggedIn raises no change
            // notification, so it is set before InitializeComponent to make the XAML bindings read
            // the final value.
            IsLoggedIn = ZalteVanServices.Fields.CustomerId > 0;
            BindingContext = this;
            this.PropertyChanged += Shell_PropertyChanged;
            InitializeComponent();

            Routing.RegisterRoute("AnimationPage", typeof(Views.AnimationPage));
            Routing.RegisterRoute("QRGetAmountPage", typeof(Views.QRGetAmountPage));
            Routing.RegisterRoute("QRSpendResultPage", typeof(Views.QRSpendResultPage));
            Routing.RegisterRoute("QRRatingPage", typeof(Views.QRRatingPage));
            Routing.RegisterRoute("QRGetAmountPage", typeof(Views.QRGetAmountPage));
            Routing.RegisterRoute("QRResultPage", typeof(Views.QRResultPage));
            Routing.RegisterRoute("MerchantMapPage", typeof(Views.MerchantMapPage));
            Routing.RegisterRoute("CampaignDetailPage", typeof(Views.CampaignDetailPage));
            Routing.RegisterRoute("MerchantListPage", typeof(Views.MerchantListPage));
            Routing.RegisterRoute("LoginPage/ForgotPasswordPage", typeof(Views.ForgotPasswordPage));
            Routing.RegisterRoute("LoginPage/RegisterPage", typeof(Views.RegisterPage));
            Routing.RegisterRoute("TransactionsPage", typeof(Views.TransactionsPage));
            Routing.RegisterRoute("AboutPage", typeof(Views.AboutPage));
            Routing.RegisterRoute("ProfilePage", typeof(Views.ProfilePage));
            Routing.RegisterRoute("ProfilePage/ResetPasswordPage", typeof(Views.ResetPasswordPage));

            // Walks backwards so that removing an item does not shift the index of an item not yet
            // visited.
            for (int i = AppShellInstance.Items.Count - 1; i >= 0; i--)
            {
                var item = AppShellInstance.Items[i];

                var loginGroup = "";

                if (PublicMenus.Contains(item.Title))
                {
                    loginGroup = "Public";
                }
                else if(PrivateMenus.Contains(item.Title))
                {
                    loginGroup = "Private";
                }
                
                if(loginGroup == "Private" && !IsLoggedIn)
                {
                    AppShellInstance.Items.Remove(item);
                }
                if (loginGroup == "Public" && IsLoggedIn)
                {
                    AppShellInstance.Items.Remove(item);
                }
            }
        }


        void Shell_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The header is rebuilt on every opening, so the balance and name reflect the fields
            // as they are at that moment.
            if (e.PropertyName.Equals("FlyoutIsPresented") && this.FlyoutIsPresented && ZalteVanServices.Fields.CustomerId > 0)
            {
                FlyoutHeaderViewModel flyoutHeaderModel = new FlyoutHeaderViewModel
                {
                    BalanceText = ZalteVanServices.Fields.BalanceText,
                    BalanceLabel = AppResources.BalanceDescription,
                    UserName = ZalteVanServices.Fields.FullName,
                    MenuCaption = AppResources.MenuTitle,
                    IsLoggedIn = ZalteVanServices.Fields.CustomerId > 0
                };

                ((Shell.Current.FlyoutHeader as Controls.FlyoutHeader)).BindingContext = flyoutHeaderModel;
            }
        }

        async void LogoutMenu_Clicked(object sender, EventArgs e)
        {
            // Both tab indexes go back to zero, so the next session starts on the first tab.
            GlobalResources.Current.TabIndex = 0;
            GlobalResources.Current.PreviousTabIndex = 0;
            ZalteVanServices.Logout();
            // The "//" prefix makes this an absolute route, which replaces the current navigation
            // stack.
            await Shell.Current.GoToAsync("//LoginPage");
        }

        internal void SetCurrentItemToMain()
        {
            CurrentItem = mainPage;
        }

        /// <summary>
        /// Goes to the same login route as logout but leaves the stored session untouched.
        /// </summary>
        async void RegisterMenu_Clicked(object sender, EventArgs e)
        {
            GlobalResources.Current.TabIndex = 0;
            GlobalResources.Current.PreviousTabIndex = 0;
            await Shell.Current.GoToAsync("//LoginPage");
        }

        protected override void OnNavigating(ShellNavigatingEventArgs e)
        {
            if (Current == null)
                return;

            // The flyout is still closed below even when this navigation is cancelled.
            if (((Page)Current).IsBusy)
                e.Cancel();
            Shell.Current.FlyoutIsPresented = false;

            if (e.Source == ShellNavigationSource.ShellSectionChanged && !e.Cancelled)
            {
                string itemRoute = Current.CurrentItem.Route;
                var targetPage = e.Target.Location.OriginalString;
                // Example: with item route "main" and target "//main/tab/ProfilePage", the replace
                // leaves "tab/ProfilePage", the split keeps "tab", and flyoutPage becomes
                // "//main/tab".
                var flyoutPage = "//" + itemRoute + "/" + targetPage.Replace("//" + itemRoute + "/", "").Split('/')[0];

                // A target that is exactly the section root returns here, so neither the stack pop
                // nor base.OnNavigating runs.
                if (e.Target.Location.OriginalString == flyoutPage)
                    return;

                // The pop is queued on the main thread, so it runs after this handler returns
                // instead of inside the navigation that is in progress.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Shell.Current.Navigation.PopToRootAsync();
                });       
        
            }
            base.OnNavigating(e);
        }


        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();   
        }

        internal void GoToMainPage()
        {
            CurrentItem = mainPage;
        }


        async void transactionsMenu_Clicked(object sender, EventArgs e)
        {
            // These relative routes push registered pages onto the current section's stack rather
            // than switching shell items.
            await Shell.Current.GoToAsync("TransactionsPage");
        }

        async void aboutMenu_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("AboutPage");
        }

        async void profileMenu_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("ProfilePage");
        }
    }

}
