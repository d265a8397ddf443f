/*
 * Builds the app's Shell, registers the push routes for its detail pages and trims the flyout
 * items to fit the login state read once at construction. Menu titles are matched against
 * localized resource strings to sort items into public and private sets. Menu click handlers
 * either reset the tab indexes and jump to the absolute LoginPage route, or push one of the
 * registered relative routes. OnNavigating cancels navigation while the shell is busy and pops the
 * stack back to root when a tab switch targets something deeper than the tab itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.Views;
using AboutPage = AlneTra.ZalteVan.Views.AboutPage;
using AlneTra.Resources;

namespace AlneTra.Carousel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselShell : Shell
    {
        public bool IsLoggedIn { get; set; }

        /// Menu'nin ana sayfa olmadıgı şekildeki giriş yapmayan ve yapan kullanıcı davranışları.
        public CarouselShell()
        {
            // Set before InitializeComponent, with this shell as its own binding context, so XAML
            // bindings on IsLoggedIn see the value on first load.
            IsLoggedIn = CarouselServices.Fields.CustomerId > 0;
            BindingContext = this;
            InitializeComponent();
           
            Routing.RegisterRoute(nameof(AnimationPage), typeof(AnimationPage));
            Routing.RegisterRoute(nameof(QRGetAmountPage), typeof(QRGetAmountPage));
            Routing.RegisterRoute(nameof(QRSpendResultPage), typeof(QRSpendResultPage));
            Routing.RegisterRoute(nameof(QRRatingPage), typeof(QRRatingPage));
            Routing.RegisterRoute(nameof(QRGetAmountPage), typeof(QRGetAmountPage));
            Routing.RegisterRoute(nameof(QRResultPage), typeof(QRResultPage));
            Routing.RegisterRoute(nameof(MerchantMapPage), typeof(MerchantMapPage));
            Routing.RegisterRoute(nameof(CampaignDetailPage), typeof(CampaignDetailPage));
            Routing.RegisterRoute(nameof(MerchantListPage), typeof(MerchantListPage));
            Routing.RegisterRoute(nameof(LoginPage) + "/" + nameof(ForgotPasswordPage), typeof(ForgotPasswordPage));
            Routing.RegisterRoute(nameof(LoginPage) + "/" + nameof(RegisterPage), typeof(RegisterPage));
            Routing.RegisterRoute(nameof(TransactionsPage), typeof(TransactionsPage));
            Routing.RegisterRoute(nameof(AboutPage), typeof(AboutPage));
            Routing.RegisterRoute(nameof(ProfilePage), typeof(ProfilePage));
            Routing.RegisterRoute(nameof(ProfilePage) + "/" + nameof(ResetPasswordPage), typeof(ResetPasswordPage));

            // Walks backwards so that removing an item does not shift the indexes still to be
            // visited. Items whose title is in neither list are never removed.
            for (int i = AppShellInstance.Items.Count - 1; i >= 0; i--)
            {
                ShellItem item = AppShellInstance.Items[i];               
                string menuType="";

                if(PublicMenus.Contains(item.Title))
                {
                    menuType = "Public";
                }
                else if(PrivateMenus.Contains(item.Title))
                {
                    menuType = "Private";
                }

                if(menuType == "Private" && !IsLoggedIn)
                {
                    AppShellInstance.Items.Remove(item);
                }
                if (menuType == "Public" && IsLoggedIn)
                {
                    AppShellInstance.Items.Remove(item);
                }
            }
            

        }

        /// <summary>
        /// Field initializers run before the constructor body, so both lists are filled when the
        /// loop above reads them.
        /// </summary>
        List<string> PublicMenus = new List<string> { AppResources.SignupButton, };
        List<string> PrivateMenus = new List<string> {AppResources.MenuExit, AppResources.TabBonusPage, AppResources.TabProfilePage};

        /// <summary>
        /// Resets both tab indexes before logging out, then uses an absolute route so the login
        /// page replaces the current navigation stack.
        /// </summary>
        private async void LogoutMenu_Clicked(object sender, EventArgs e)
        {
            GlobalResources.Current.TabIndex = 0;
            GlobalResources.Current.PreviousTabIndex = 0;
            CarouselServices.Logout();
            await Shell.Current.GoToAsync("//LoginPage");
        }

        internal void SetCurrentItemToMain()
        {
            CurrentItem = mainPage;
        }

        /// <summary>
        /// Same tab reset and absolute LoginPage route as logout, but the session is left as it is.
        /// </summary>
        private async void RegisterMenu_Clicked(object sender, EventArgs e)
        {
            GlobalResources.Current.TabIndex = 0;
            GlobalResources.Current.PreviousTabIndex = 0;
            await Shell.Current.GoToAsync("//LoginPage");
        }

        /// Pop To Main Navigation methodu
        /// Bu method uygulamanın tüm sayfalarındaki geri butonunun device 
        /// back tuşlarına tepki vermemesinden kaynaklanan bir ara method.
        protected override async void OnNavigating(ShellNavigatingEventArgs e)
        {
            if (Shell.Current == null)
                return;
            
            if (Shell.Current.IsBusy)
                e.Cancel();
            
            Shell.Current.FlyoutIsPresented = false;
            
            // For example, current route //main and target //main/tab2/detail gives route
            // //main/tab2; because they differ, the stack is popped to root.
            if (e.Source == ShellNavigationSource.ShellSectionChanged && !e.Cancelled) // ilgili e.source değerine geldiğinizde doğru çalışmaktadır.
            {
                var currentRoute = $"//{((ShellItem)Shell.Current.CurrentItem).Route}";
                var route = $"{currentRoute}/{e.Target.Location.OriginalString.Replace(currentRoute + "/", "").Split('/')[0]}";

                // A target that is exactly the tab route returns early, so base.OnNavigating is
                // skipped for it.
                if (e.Target.Location.OriginalString == route)
                {
                    return;
                }
                await Shell.Current.Navigation.PopToRootAsync();
            }
            // Because the method is async void, this runs only after PopToRootAsync has finished.
            base.OnNavigating(e);
        }      

        protected override bool OnBackButtonPressed()
        {

            return base.OnBackButtonPressed();
            
        }
        /// <summary>
        /// Does the same as SetCurrentItemToMain; mainPage is an element named in the XAML.
        /// </summary>
        internal void GoToMainPage()
        {
            CurrentItem = mainPage;
        }

        /// <summary>
        /// Relative route, so TransactionsPage is pushed onto the current stack using the
        /// registration made in the constructor.
        /// </summary>
        private async void transactionsMenu_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("TransactionsPage");
        }

        private async void aboutMenu_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("AboutPage");
        }

        private async void profileMenu_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("ProfilePage");
        }
    }

}
