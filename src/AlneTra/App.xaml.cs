/*
 * Builds the app object, which sets up licensing, service registration, the barcode scanner, push
 * notifications and tracking, then picks the first page for the project chosen in NApp.Project.
 * The constructor runs these steps in a fixed order and throws for a project it does not know. Tab
 * taps from Sharpnado tab hosts come into TabHost_SelectedTabIndexChanged. That handler uses
 * GlobalResources to drop repeated events, pops to the root when the current tab is tapped again,
 * and otherwise finds the Shell item whose title matches the tab label and goes to it.
 * PromptToConfirmExit reports whether the visible navigation stack is at its root.
 */
using AlneTra.Helpers;
using AlneTra.Services.Identity;
using AlneTra.Services.Routing;
using AlneTra.Themes;
using AlneTra.ViewModels;
using AlneTra.ViewModels.Forms;
using AlneTra.ViewModels.Onboarding;
using AlneTra.Views.Registration;
using Splat;
using Syncfusion.Licensing;
using System.Threading.Tasks;
using TinyInsightsLib;
using TinyInsightsLib.AppCenter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Sharpnado.Tasks;
using Sharpnado.Tabs;
using System.Linq;
using System.Collections.Generic;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using MvvmHelpers;
using GoogleVisionBarCodeScanner;
using AlneTra.ZalteVan;
using AlneTra.Carousel;

namespace AlneTra
{
    public partial class App : Application
    {
        public static bool isNotified { get; set; } = false;

        public static string BaseImageUrl { get; } = "https://cdn.syncfusion.com/essential-ui-kit-for-xamarin.forms/common/uikitimages/";

        public static string NebulaBaseImageUrl { get; } = "https://www.sample-vendor.example/Carousel/Mobil/";


        public static ServiceManager ServiceManager { get; set; }

        public App()
        {
            // The license is registered before InitializeComponent, so it is in place before any
            // Syncfusion control that the XAML resources may create.
            InitializeSyncfusion();

            InitializeComponent();

            InitializeDi();

            GoogleVisionBarCodeScanner.Methods.SetSupportBarcodeFormat(BarcodeFormats.QRCode);
            // A project value with no case here throws, so the second switch below never sees an
            // unknown project and needs no default.
            switch (NApp.Project)
            {
                case ProjectName.ZalteVan:
                    ZalteVan.Startup.Configure();
                    break;
                case ProjectName.Carousel:
                    Carousel.Startup.Configure();
                    break;
                default:
                    throw new InvalidNavigationException($"{NApp.Project} Not Found");
            }

            Sharpnado.Tabs.Initializer.Initialize(loggerEnable: false);

            Sharpnado.Shades.Initializer.Initialize(false);

            // These run after the project's Startup.Configure, and both read their keys from
            // NApp.Configuration.
            InitializeOneSignal();
            InitializeTracking();

            NApp.SetLanguage();

            switch (NApp.Project)
            {
                case ProjectName.ZalteVan:
                    MainPage = new AlneTra.ZalteVan.Views.LoadingPage();
                    break;
                case ProjectName.Carousel:
                    MainPage = new AppShell();
                    break;
            }
        }

        private void InitializeSyncfusion()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
        }

        void InitializeDi()
        {
            // Lazy singletons are built on first resolve and then shared. The view models below
            // use Register, so each resolve builds a new instance.
            Locator.CurrentMutable.RegisterLazySingleton<IRoutingService>(() => new ShellRoutingService());

            Locator.CurrentMutable.RegisterLazySingleton<IIdentityService>(() => new IdentityServiceStub());

            Locator.CurrentMutable.Register(() => new LoadingViewModel());
            Locator.CurrentMutable.Register(() => new LoginPageViewModel());

            Locator.CurrentMutable.Register(() => new SignUpPageViewModel());


            Locator.CurrentMutable.Register(() => new OnBoardingAnimationViewModel());
        }

        private void InitializeTracking()
        {
            // tracking initialization
            TinyInsights.Configure(new AppCenterProvider(NApp.Configuration.iOSKey, NApp.Configuration.AndroidKey)
            {
                IsTrackPageViewsEnabled = true,
                IsTrackEventsEnabled = true,
                IsTrackDependencyEnabled = true
            });

            // Errors from Sharpnado task monitors are sent to TinyInsights. That send is wrapped
            // in its own TaskMonitor, so the handler returns without awaiting it.
            TaskMonitorConfiguration.ErrorHandler = (monitor, message, exception) =>
            {
                TaskMonitor.Create(TinyInsights.TrackErrorAsync(exception));
            };
        }



        private void InitializeOneSignal()
        {
            // The first argument sets log output to verbose and the second turns off on-screen
            // alert dialogs.
            OneSignal.Current.SetLogLevel(LOG_LEVEL.VERBOSE, LOG_LEVEL.NONE);

            // Auto prompt is off, so the OS permission dialog is not shown during init. Launch
            // URLs are not opened in an in-app browser, and notifications that arrive while the
            // app is in the foreground are still shown as system notifications.
            OneSignal.Current.StartInit(NApp.Configuration.OneSignalId)
                .Settings(new System.Collections.Generic.Dictionary<string, bool>() {
                        {"kOSSettingsKeyAutoPrompt", false},
                        {"kOSSettingsKeyInAppLaunchURL", false} })
                .InFocusDisplaying(OSInFocusDisplayOption.Notification)
                .EndInit();

            OneSignal.Current.RegisterForPushNotifications();
            OneSignal.Current.IdsAvailable(GetOneSignalId);

            OneSignal.Current.SetSubscription(true);
        }

        /// <summary>
        /// Called by OneSignal once ids exist. A blank player id is ignored, so the last stored id
        /// is kept.
        /// </summary>
        private void GetOneSignalId(string playerID, string pushToken)
        {
            if (!string.IsNullOrWhiteSpace(playerID))
            {
                NApp.OneSignalPlayerId = playerID;
            }
        }

        /// <summary>
        /// True when the user is at a root page and leaving would exit the app. For example, a
        /// NavigationPage with a stack count of 1 gives true and a count of 3 gives false. A
        /// FlyoutPage whose Detail is not a NavigationPage, or a TabbedPage whose current tab is
        /// not one, gives false.
        /// </summary>
        public bool PromptToConfirmExit
        {
            get
            {
                var isMainPage = false;
                if (MainPage is Shell shell)
                {
                    isMainPage = shell.Navigation.NavigationStack.Count <= 1;
                }
                // A Shell is not a ContentPage or any of the types below, so the value set in the
                // Shell check above is kept.
                if (MainPage is ContentPage)
                {
                    isMainPage = true;
                }
                else if (MainPage is FlyoutPage flyout)
                {
                    if (flyout.Detail is NavigationPage navigationPage)
                    {
                        isMainPage = navigationPage.Navigation.NavigationStack.Count <= 1;

                    }
                }
                else if (MainPage is NavigationPage navigation)
                {
                    if (navigation.CurrentPage is TabbedPage tabbedPage && tabbedPage.CurrentPage is NavigationPage navigationInTabbed)
                    {
                        isMainPage = navigationInTabbed.Navigation.NavigationStack.Count <= 1;
                    }
                    else
                    {
                        isMainPage = navigation.Navigation.NavigationStack.Count <= 1;
                    }
                }
                else if (MainPage is TabbedPage tabbed)
                {
                    if (tabbed.CurrentPage is NavigationPage navigationInTabbedPage)
                    {
                        isMainPage = navigationInTabbedPage.Navigation.NavigationStack.Count <= 1;
                    }
                }
                return isMainPage;
            }
        }
        /// <summary>
        /// The last tab host and position handled, kept so that the same selection raised twice is
        /// handled only once.
        /// </summary>
        private Sharpnado.Tabs.TabHostView lastSender;
        private string lastPosition;
        private void TabHost_SelectedTabIndexChanged(object sender, SelectedPositionChangedEventArgs e)
        {
            // Shell.Current is null when the Carousel shell is not the main page, as on the
            // ZalteVan LoadingPage, so tab taps do nothing there.
            if (Shell.Current == null) return;
            // The flag is consumed once. Clearing lastSender means the next real tap is not taken
            // as a repeat of this one.
            if (GlobalResources.Current.IgnoreTabChangedEvent)
            {
                GlobalResources.Current.IgnoreTabChangedEvent = false;
                lastSender = null;
                return;
            }
            var tabHost = sender as TabHostView;
            if (lastSender != null)
            {
                // Ids and positions are compared as strings. A match with the last event returns
                // without doing anything.
                if (tabHost.Id.ToString() == lastSender.Id.ToString() && e.SelectedPosition.ToString() == lastPosition)
                    return;
            }
            lastSender = tabHost;
            lastPosition = e.SelectedPosition.ToString();
            var index = tabHost.SelectedIndex;
            // The cast assumes every tab of this host is a TabTextItem, whose Label is matched
            // against Shell item titles.
            TabTextItem tabItem = (TabTextItem)tabHost.Tabs[index];
            // Tapping the tab that is already active pops any pushed pages or modals back to its
            // root.
            if (index == GlobalResources.Current.TabIndex)
            {
                if (Shell.Current.Navigation.NavigationStack.Count > 1 || Shell.Current.Navigation.ModalStack.Count > 0)
                {
                    MvvmHelpers.Utils.SafeFireAndForget(Shell.Current.Navigation.PopToRootAsync());
                }
            }
            else
            {
                // TabIndex is updated before navigation starts, so a tap on this tab during the
                // navigation is treated as a re-tap.
                GlobalResources.Current.TabIndex = index;
                MvvmHelpers.Utils.SafeFireAndForget(GoToPage(Shell.Current.Items, tabItem.Label));
            }
        }

        /// <summary>
        /// Searches Shell.Current.Items depth first across three levels: items, their sections,
        /// then their contents. It goes to the absolute route "//" + Route of the first element
        /// whose Title equals the label. For example, a label matching only a section title
        /// navigates to that section's route. If no title matches, no navigation happens.
        /// </summary>
        private async Task GoToPage(IList<ShellItem> Items, string label)
        {
            foreach (var item in Shell.Current.Items)
            {
                if (item.Title == label)
                {
                    await Shell.Current.GoToAsync((ShellNavigationState)("//" + item.Route));
                    return;
                }
                else
                {
                    foreach (var item2 in item.Items)
                    {
                        if (item2.Title == label)
                        {
                            await Shell.Current.GoToAsync((ShellNavigationState)("//" + item2.Route));
                            return;
                        }
                        else
                        {
                            foreach (var item3 in item2.Items)
                            {
                                if (item3.Title == label)
                                {
                                    await Shell.Current.GoToAsync((ShellNavigationState)("//" + item3.Route));
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            return;
        }
    }

}
