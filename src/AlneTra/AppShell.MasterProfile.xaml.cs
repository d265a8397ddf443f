/*
 * Decides at construction whether this shell is shown at all: when a user is stored, offline mode
 * is not forced and a master profile string exists, it replaces the application's main page with a
 * page chosen by user type and stops building itself. Otherwise it loads its XAML, installs the
 * flyout item template, registers routes for the views reached by name, wires the logout command
 * and records the app version. Logout clears stored session settings, resets flyout icons,
 * navigates to whichever entry page exists, then dismisses open popups from last to first.
 */
using System;
using System.Threading.Tasks;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Newtonsoft.Json;
using AlneTra.Services;
using AlneTra.Views;
using AlneTra.Models;
using AlneTra.Views.Merchants;
using AlneTra.Views.Login;
using AlneTra.Views.Onboarding;
using AlneTra.Enums;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public AppShell()
        {
            // An early return leaves InitializeComponent uncalled, so this shell gets no XAML
            // content; by then CheckMasterProfile has already set App.Current.MainPage to another
            // page.
            if (!CheckMasterProfile()) return;

            InitializeComponent();

            Shell.SetItemTemplate(this, CreateFlyoutItemTemplate());

            Routing.RegisterRoute(nameof(LoginView), typeof(LoginView));
            Routing.RegisterRoute(nameof(SearchOpportunitiesBusinessOwnerView), typeof(SearchOpportunitiesBusinessOwnerView));
            Routing.RegisterRoute(nameof(SearchOffersBusinessOwnerView), typeof(SearchOffersBusinessOwnerView));

            Routing.RegisterRoute(nameof(MyOpportunitiesView), typeof(MyOpportunitiesView));
            Routing.RegisterRoute(nameof(DraftOpportunitiesView), typeof(DraftOpportunitiesView));
            Routing.RegisterRoute(nameof(PendingOpportunitiesView), typeof(PendingOpportunitiesView));
            Routing.RegisterRoute(nameof(ApprovedOpportunitiesView), typeof(ApprovedOpportunitiesView));
            Routing.RegisterRoute(nameof(RejectedOpportunitiesView), typeof(RejectedOpportunitiesView));

            Routing.RegisterRoute(nameof(MyOffersView), typeof(MyOffersView));
            Routing.RegisterRoute(nameof(DraftOffersView), typeof(DraftOffersView));
            Routing.RegisterRoute(nameof(PendingOffersView), typeof(PendingOffersView));
            Routing.RegisterRoute(nameof(ApprovedOffersView), typeof(ApprovedOffersView));
            Routing.RegisterRoute(nameof(RejectedOffersView), typeof(RejectedOffersView));

            Routing.RegisterRoute(nameof(ApplicationsView), typeof(ApplicationsView));
            Routing.RegisterRoute(nameof(ApplicationsSentView), typeof(ApplicationsSentView));
            Routing.RegisterRoute(nameof(ApplicationsReceivedView), typeof(ApplicationsReceivedView));

            Routing.RegisterRoute(nameof(MyPageView), typeof(MyPageView));
            Routing.RegisterRoute(nameof(AgendaView), typeof(AgendaView));

            Routing.RegisterRoute(nameof(MerchantsView), typeof(MerchantsView));
            Routing.RegisterRoute(nameof(ProfilePreviewView), typeof(ProfilePreviewView));
            Routing.RegisterRoute(nameof(MaterialOfferView), typeof(MaterialOfferView));
            Routing.RegisterRoute(nameof(OffersView), typeof(OffersView));
            Routing.RegisterRoute(nameof(OpportunitiesView), typeof(OpportunitiesView));
            Routing.RegisterRoute(nameof(HighlightView), typeof(HighlightView));

            // This route is registered under a literal string rather than a type name, so
            // navigation must use "onboarding" exactly.
            Routing.RegisterRoute("onboarding", typeof(OnboardingView));

            LogoutMenu.Command = new Command(async () => await LogOut());

            // Track records the current launch in the Essentials version history before the
            // current version is copied into Constants.
            VersionTracking.Track();
            Constants.ApplicationVersion = VersionTracking.CurrentVersion;
        }

        private bool CheckMasterProfile()
        {
            var user = Helpers.Settings.User;

            // Any one of three conditions keeps the normal shell: no user, forced offline mode, or
            // an empty master profile. For example, a signed-in business owner with ForceOffline
            // set still gets this shell.
            if (!user.HasValue() || Helpers.Settings.ForceOffline || string.IsNullOrEmpty(Helpers.Settings.MasterProfile))
            {
                // This runs before InitializeComponent, so Items may hold nothing yet;
                // FirstOrDefault then returns null and the pattern test skips icon setup.
                var initialFlyoutItem = Items.FirstOrDefault();
                if (initialFlyoutItem is FlyoutItem flyout)
                {
                    SetIconsByType(flyout.CurrentItem, flyout);
                }

                return true;
            }

            if (user.Type == UserType.BusinessOwner)
            {
                // Business owners also get an offline view built up front with a filter whose
                // provider uses the tourist role; these three routes exist only when this branch
                // runs.
                App.OfflineView = new Views.BusinessOwnersMainView(new Enums.Filter(){Provider = new OpportunitiesProvider {AppRole = AppRole.Tourist}});
                Routing.RegisterRoute(nameof(BusinessOwnerMain), typeof(BusinessOwnerMain));
                Routing.RegisterRoute(nameof(BusinessOwnersMainView), typeof(BusinessOwnersMainView));
                Routing.RegisterRoute(nameof(BusinessOwnersMainSlaveView), typeof(BusinessOwnersMainSlaveView));
                App.Current.MainPage = new BusinessOwnerMain();
            }
            else
            {
                // Every other user type goes to the master profile page, with its own routes
                // registered only on this path.
                Routing.RegisterRoute(nameof(MasterProfileView), typeof(MasterProfileView));
                Routing.RegisterRoute(nameof(MasterProfileBusinessOwnerView), typeof(MasterProfileBusinessOwnerView));
                Routing.RegisterRoute(nameof(MasterProfileStudentView), typeof(MasterProfileStudentView));
                App.Current.MainPage = new MasterProfileView();
            }

            // False tells the constructor to stop before loading XAML or registering the shared
            // routes.
            return false;
        }

        async Task LogOut()
        {
            // The server logout call is made only while an access token is stored; the local reset
            // below follows after it, or on its own when there is no token.
            if (!string.IsNullOrWhiteSpace(Helpers.Settings.AccessToken))
            {
                await Http.Post<string>(Constants.WebServices.Authentication.LOGOUT, new object());
            }

            // Session settings are cleared before navigating, so pages reached next find no user.
            Helpers.Settings.Echo = false;
            OneSignal.Current.IdsAvailable(null);
            Helpers.Settings.DeviceToken = null;
            Helpers.Settings.User = null;
            Helpers.Settings.EchoSettingsLoaded = false;
            Helpers.Settings.SelectedMoreOptions = null;

            var initialFlyoutItem = Items.FirstOrDefault();
            if(initialFlyoutItem is FlyoutItem flyout)
            {
                SetIconsByType(flyout.CurrentItem, flyout);
            }
            
            // The destination is chosen in order: the login view if one exists, then the offline
            // view, else the placeholder under the main menu item.
            if (App.LoginView != null)
            {
                // Modals are closed and the sign-in view reference dropped before routing to the
                // login page.
                App.Current.CloseAllModals();

                App.SignInSignUpView = null;
                await Current.GoToAsync($"//{nameof(MainPageMenuItem)}/LoginView");
            }
            else if (App.OfflineView != null)
            {
                await Current.GoToAsync($"//{nameof(OfflineMenuItem)}");
            }
            else
            {
                await Current.GoToAsync($"//{nameof(MainPageMenuItem)}/{nameof(OpportunitiesPlaceholderView)}");
            }

            // Each pass re-reads the last popup, so the loop ends only once App.Popups is empty;
            // every dismissal has to take its popup out of that list.
            var pu = App.Popups.LastOrDefault();
            while (pu != null)
            {
                await App.Popups.Last().DismissViewModel();
                pu = App.Popups.LastOrDefault();
            }
        }
    }
}
