/*
 * Chooses the first screen after startup. It can stop early on a version mismatch, then loads
 * merchants and notifications, then routes by login state and first-run flags. Routing and
 * identity services come from the constructor arguments or, when those are null, from the service
 * locator.
 */
namespace AlneTra.ViewModels
{
    using System.Threading.Tasks;
    using AlneTra.Carousel.Services;
    using AlneTra.Helpers;
    using AlneTra.Resources;
    using AlneTra.Services.Identity;
    using AlneTra.Services.Routing;
    using Splat;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    internal class LoadingViewModel : NebulaBaseViewModel
    {
        private readonly IRoutingService routingService;
        private readonly IIdentityService identityService;

        /// <summary>
        /// Null arguments fall back to the instances registered in Splat's locator; non-null
        /// arguments are used as given.
        /// </summary>
        public LoadingViewModel(IRoutingService routingService = null, IIdentityService identityService = null)
        {
            this.routingService = routingService ?? Locator.Current.GetService<IRoutingService>();
            this.identityService = identityService ?? Locator.Current.GetService<IIdentityService>();
        }

        public async Task Init()
        {
            MobileLoginResult result = new MobileLoginResult { IsSuccess = false };

            if (result.IsSuccess)
            {
                // Check Version Number We have device version
                string currentVersion = AppInfo.VersionString;

                // An empty device version skips the check. Any other difference from
                // result.Message shows the update alert and opens the store page, and on Android
                // it also minimizes the app. Init then returns without loading data or navigating.
                if (!string.IsNullOrEmpty(currentVersion) && currentVersion != result.Message)
                {
                    // Show version update alert
                    await Shell.Current.DisplayAlert(AppResources.warningInfo, AppResources.warningUpdateRequired, AppResources.OKText);

                    await NApp.OpenStorePageAsync();

                    // Close Application if android
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        NApp.Device.NativeServices.MinimizeApp();
                    }

                    return;
                }
            }

            // Merchants and then notifications are awaited one after the other, before any
            // navigation starts.
            await CarouselServices.GetMerchants();
            await CarouselServices.GetNotifications();

            // Redirect forward based on condition
            // 1. If user has already logged in
            if (CarouselServices.Fields.CustomerId > 0)
            {
                // The checks run in order, so a positive CustomerId goes straight to home and the
                // onboarding and registration flags are ignored for a logged-in user. The leading
                // slashes make each route absolute, replacing the Shell navigation stack.
                await this.routingService.NavigateTo("///main/home");
            }

            // 2. It's shown onbording page or not
            else if (!NApp.IsOnboardingShown)
            {
                await this.routingService.NavigateTo("///onboarding");
            }

            else if (!NApp.IsRegistrationPopupShown)
            {
                await this.routingService.NavigateTo("///RegistrationPopup");
            }

            // 3. We have no condition, it goes to login page
            else
            {
                // Reached only when CustomerId is not positive and both onboarding and the
                // registration popup have already been shown.
                await this.routingService.NavigateTo("///LoginPage");
            }
        }
    }
}
