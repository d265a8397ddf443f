using Carousel.Models;
using Newtonsoft.Json;
using AlneTra.Dependency;
using AlneTra.Helpers;
using AlneTra.Models;
using AlneTra.Resources;
using AlneTra.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using XFThemes.Dependencies;

namespace AlneTra
{
    /// <summary>
    /// Frequently used resources
    /// </summary>
    public class GlobalResources : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _isUserLoggedIn;
        private int _tabIndex;
        private int _previousTabIndex;

        public static GlobalResources Current = new GlobalResources();

        public bool IsUserLoggedIn
        {
            get => _isUserLoggedIn;
            set
            {
                _isUserLoggedIn = value;
                OnPropertyChanged(nameof(IsUserLoggedIn));
            }
        }

        public int TabIndex
        {
            get => _tabIndex;
            set
            {
                _tabIndex = value;
                OnPropertyChanged(nameof(TabIndex));
            }
        }

        public int PreviousTabIndex
        {
            get => _previousTabIndex;
            set
            {
                _previousTabIndex = value;
                OnPropertyChanged(nameof(PreviousTabIndex));
            }
        }


        public bool IgnoreTabChangedEvent { get; set; }
        public bool IsBusy { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    public static class NApp
    {
        #region Persisted Properties
        public static bool IsOnboardingShown
        {
            get => Preferences.Get(nameof(IsOnboardingShown), false);
            set => Preferences.Set(nameof(IsOnboardingShown), value);
        }

        public static bool IsRateGiven
        {
            get => Preferences.Get(nameof(IsRateGiven), false);
            set => Preferences.Set(nameof(IsRateGiven), value);
        }

        /// <summary>
        /// Reading this property changes saved state: a one-shot request is cleared and the
        /// last-asked time may be reset. Read it once per decision, because a second read can
        /// return a different result.
        /// </summary>
        public static bool ShowRateNow
        {
            get
            {
                if (NApp.IsRateGiven)
                    return false;

                // An explicit request set through the setter is honoured once, before the time
                // check, and then cleared.
                if (Preferences.Get(nameof(ShowRateNow), false))
                {
                    Preferences.Set(nameof(ShowRateNow), false);
                    return true;
                }

                var lastAsked = Preferences.Get("ShowRateLastAsked", DateTime.MinValue);

                // On the first read there is no saved time yet. The clock starts now, so the
                // prompt waits the full interval instead of showing straight away.
                if (lastAsked == DateTime.MinValue)
                {
                    Preferences.Set("ShowRateLastAsked", DateTime.Now);
                    lastAsked = DateTime.Now;
                }

                // Days counts only whole elapsed days, so the prompt appears once at least 15 full
                // days have passed. Returning true restarts the interval.
                if (DateTime.Now.Subtract(lastAsked).Days >= 15)
                {
                    Preferences.Set("ShowRateLastAsked", DateTime.Now);
                    return true;
                }

                return false;
            }
            set => Preferences.Set(nameof(ShowRateNow), value);
        }

        public static bool IsRegistrationPopupShown
        {
            get => Preferences.Get(nameof(IsRegistrationPopupShown), false);
            set => Preferences.Set(nameof(IsRegistrationPopupShown), value);
        }

        #endregion Persisted Properties

        #region Utility Methods

        public static double ToDouble(string amount)
        {
            double num = 0;
            // Splits on both '.' and ',' so either decimal separator works regardless of device
            // culture. The integer part is parsed with the current culture and the fraction part
            // is applied separately with the sign of the integer part. For example, "12,5" gives
            // 12 + 5/10 = 12.5, "12.05" gives 12 + 5/100 = 12.05, and "-12,5" gives -12 - 5/10. If
            // the text has more than one separator, any part after the second one is ignored.
            var parts = amount.Split('.', ',');
            // An empty integer part counts as zero, so ",5" gives 0.5. If the integer part is not
            // empty and fails to parse, the fraction is skipped too and the result is 0.
            if (string.IsNullOrEmpty(parts[0]) || double.TryParse(parts[0], out num))
                if (parts.Length > 1 && parts[1].Length > 0)
                    num += (parts[0].Trim().StartsWith("-") ? -1 : 1) * Convert.ToInt32(parts[1]) / Math.Pow(10, parts[1].Length);
            return num;
        }
       
        public static decimal ToDecimalFromBankNotation(string amount)
        {
            double value = ToDouble(amount);
            // The amount is read in minor units, where the last two digits are the fraction. For
            // example, "12345" gives 123 + 45/100 = 123.45. Both parts go through Convert.ToInt32,
            // so a value beyond the int range throws OverflowException.
            return (decimal)Convert.ToInt32(Math.Truncate(value / 100)) + ((decimal)Convert.ToInt32(value % 100) / 100);
        }

        public static void Error(string ErrorMessage)
        {
        }

        #endregion Utility Methods

        #region Navigation Methods

        public static async System.Threading.Tasks.Task GoHomePage()
        {
            await Shell.Current.GoToAsync("//main/Main");
        }

        public static void GoBack()
        {
            if (Shell.Current == null)
                return;

            // Modal pages are closed first, because Shell route navigation ("..") acts on the
            // navigation stack and not on modals. The pop is started without being awaited.
            if (Shell.Current.Navigation.ModalStack.Count > 0)
            {
                Shell.Current.Navigation.PopModalAsync();
                return;
            }

            // Fire and forget with null as the error handler, so callers stay synchronous.
            MvvmHelpers.Utils.SafeFireAndForget(Shell.Current.GoToAsync("..", true), null, false);
        }

        public static bool IsModal => ModalCount != 0;
        public static async Task OpenStorePageAsync()
        {
            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case Xamarin.Forms.Device.iOS:
                    Plugin.StoreReview.CrossStoreReview.Current.OpenStoreListing(Configuration.StoreAppleId);
                    break;

                case Xamarin.Forms.Device.Android:
                    // Checks for the market scheme so devices without the Play Store fall back to
                    // the Play web listing in an external browser.
                    if (await Launcher.CanOpenAsync("market://"))
                    {
                        Plugin.StoreReview.CrossStoreReview.Current.OpenStoreListing(Configuration.StoreAndroidId);
                    }
                    else
                    {
                        await Browser.OpenAsync($"https://play.google.com/store/apps/details?id={Configuration.StoreAndroidId}", new BrowserLaunchOptions { LaunchMode = BrowserLaunchMode.External });
                    }
                    break;
            }
        }
        public static int ModalCount { get; set; }

        #endregion Navigation Methods

        #region Global Properties

        public static ProjectName Project { get; set; }

        public static string Language
        {
            get => Preferences.Get("UserLanguage", "");
            set => Preferences.Set("UserLanguage", value);
        }

        public static string OneSignalPlayerId
        {
            get => Preferences.Get(nameof(OneSignalPlayerId), "");
            set => Preferences.Set(nameof(OneSignalPlayerId), value);
        }

        public static List<string> SupportedLanguages { get; set; } = new List<string>();

        /// <summary>
        /// Global disable back button.
        /// </summary>
        public static bool DisableBackButton { get; set; }

        /// <summary>
        /// Returns true if there is any internet connection available
        /// </summary>
        public static bool HasInternet => Connectivity.NetworkAccess == NetworkAccess.Internet;

        #endregion Global Properties

        #region Models
        public static class Models
        {
            public static CampaignShortResult CampaignModel { get; set; }
        }
        #endregion
        #region Services
        public static class Services
        {
            public static Article CampaignModel { get; set; }
            public static Product MerchantSectorModel { get; set; }

            /// <summary>
            /// Built when Services is first used, so the Configuration values must be set before
            /// any member of Services is accessed. Later changes to them do not reach this manager.
            /// </summary>
            static ServiceManager manager = new ServiceManager(Configuration.BaseServiceEndpoint, Configuration.LoginUserName, Configuration.LoginPassword, Configuration.TenantId, 10);

            public static async Task<MobileLoginResult> Login(MobileLogin mobileLogin)
            {
                return await manager.Post<MobileLogin, MobileLoginResult>($"/api/services/Loyalty/Mobile/Login", mobileLogin);
            }

        }
        #endregion Services

        #region Configuration

        /// <summary>
        /// Global configuration
        /// </summary>
        public static class Configuration
        {

            public static string AndroidKey {
                get;
                set;
            }
            public static string iOSKey {
                get;
                set;
            }
            /// <summary>
            /// Web service root address
            /// </summary>
            public static string BaseServiceEndpoint { get; set; } = "https://api.loyalty.example/";
            /// <summary>
            /// Login username for the API service
            /// </summary>
            public static string LoginUserName { get; set; } = "mobileclient";
            /// <summary>
            /// Login password for the API service
            /// </summary>
            public static string LoginPassword { get; set; } = "<LOGIN_PASSWORD>";
            /// <summary>
            /// Service tenant id
            /// </summary>
            public static int TenantId { get; set; } = 27;
            /// <summary>
            /// Set to true to enable signup
            /// </summary>
            public static bool IsSignupEnabled { get; private set; } = false;

            /// <summary>
            /// Application store id for iOS. Used for rating the application
            /// </summary>
            public static string StoreAppleId { get; set; }

            /// <summary>
            /// Application store id for Google Play. Used for rating the application
            /// </summary>
            public static string StoreAndroidId { get; set; }
            /// <summary>
            /// One signal push notification application key
            /// </summary>
            public static string OneSignalId { get; set; }
            /// <summary>
            /// Sharing link base path
            /// </summary>
            public static string ShareLinkBase { get; set; } = "https://www.loyaltyshop.example/";
            /// <summary>
            /// Default language (used when no language is set)
            /// </summary>
            public static string DefaultLanguage { get; set; } = "tr-TR";
            /// <summary>
            /// Mobile API Manager configuration
            /// </summary>
            public static MobileApiManagerConfig ApiManagerConfiguration { get; set; } = new MobileApiManagerConfig();
        }

        #endregion Configuration

        #region Device Properties

        /// <summary>
        /// Accesses device properties.
        /// </summary>
        public static class Device
        {
            /// <summary>
            /// Gets the single instance of the initialized INativeServices platform service.
            /// </summary>
            public static INativeServices NativeServices { get; set; } =
                DependencyService.Get<INativeServices>();


            public static string UUID
            {
                get
                {
                    // Generated once, when first read, and saved in preferences. It stays stable
                    // until the app data is cleared.
                    var id = Preferences.Get(nameof(UUID), "");
                    if (string.IsNullOrWhiteSpace(id))
                    {
                        id = Guid.NewGuid().ToString();
                        Preferences.Set(nameof(UUID), id);
                    }

                    return id;
                }
            }

            /// <summary>
            /// Width of the device display in pixel
            /// </summary>
            public static double Width => DeviceDisplay.MainDisplayInfo.Width;
            /// <summary>
            /// Height of the device display in pixel
            /// </summary>
            public static double Height => DeviceDisplay.MainDisplayInfo.Height;

            /// <summary>
            /// Density of the device display
            /// </summary>
            public static double Density => DeviceDisplay.MainDisplayInfo.Density;
            /// <summary>
            /// Width of the device display in DP
            /// </summary>
            public static int WidthPD => (int)(DeviceDisplay.MainDisplayInfo.Width / Density);
            /// <summary>
            /// Height of the device display in DP
            /// </summary>
            public static int HeightDP => (int)(DeviceDisplay.MainDisplayInfo.Height / Density);
            /// <summary>
            /// Manufacturer of the device
            /// </summary>
            public static string Manufacturer => DeviceInfo.Manufacturer;
            /// <summary>
            /// Model name of the device
            /// </summary>
            public static string ManufacturerModel => DeviceInfo.Model;
            /// <summary>
            /// Operating system version
            /// </summary>
            public static string OSVersion => DeviceInfo.VersionString;
            /// <summary>
            /// Operating system name
            /// </summary>
            public static string OS => DeviceInfo.Platform.ToString();

            /// <summary>
            /// MAC Address
            /// </summary>
            public static string MAC => NativeServices.GetMac();
            /// <summary>
            /// IMEI (or pseudo) number
            /// </summary>
            public static string IMEI => NativeServices.GetImei();
            /// <summary>
            /// Mobile network service provider of the device
            /// </summary>
            public static string Operator => NativeServices.GetServiceProvider();
        }

        #endregion Device Properties

        #region Localization Methods

        /// <summary>
        /// Sets the language from the saved preference, the device culture or the default language
        /// </summary>
        public static void SetLanguage()
        {
            string preferredCulture = Language;
            if (string.IsNullOrWhiteSpace(preferredCulture))
            {
                // Used only when no language has been saved. The first supported language whose
                // two-letter code matches the device culture is chosen, in upper case.
                var cultureInfo = DependencyService.Get<ILocale>().GetCulture();
                SupportedLanguages.ForEach(x =>
                {
                    if (x.ToUpperInvariant() == cultureInfo.TwoLetterISOLanguageName.ToUpperInvariant())
                        preferredCulture = x.ToUpperInvariant();
                });
            }

            // The default is saved only on this fallback path, so the next start skips the device
            // lookup.
            if (string.IsNullOrWhiteSpace(preferredCulture))
            {
                Language = preferredCulture = Configuration.DefaultLanguage;
            }

            // SetLangauge saves the two-letter code again, so Language always ends up holding the
            // short form, for example "TR" rather than "tr-TR".
            Localization.SetLangauge(new CultureInfo(preferredCulture));
        }

        /// <summary>
        /// Lets the user pick a language and applies it
        /// </summary>
        public static async Task ShowChangeLanguageUI(MvvmHelpers.BaseViewModel viewModel)
        {
            viewModel.IsBusy = true;
            // The result is the chosen display name, or the Cancel text. Anything that is not a
            // known display name, including Cancel, leaves the language unchanged.
            var result = await Shell.Current.DisplayActionSheet(AppResources.ChangeLanguage, AppResources.Cancel, null, Localization.Languages.Values.ToArray());
            if (Localization.Languages.ContainsValue(result))
            {
                Localization.SetLangauge(new CultureInfo(Localization.Languages.First(x => x.Value == result).Key));
            }
            viewModel.IsBusy = false;
        }

        public static class Localization
        {
            /// <summary>
            /// Gets a Dictionary of Languages (supported by native mobile OS) and their Display names
            /// </summary>
            public static Dictionary<string, string> Languages => new Dictionary<string, string> { { "en-us", "English" }, { "tr-tr", "Türkçe" } };

            public static string L(string textToTranslate)
            {
                return LangResourceLoader.Instance[textToTranslate];
            }

            /// <summary>
            /// Gets the current user language in two letter format.
            /// </summary>
            public static string GetLanguage()
            {
                return AppResources.Culture.TwoLetterISOLanguageName.ToUpperInvariant();
            }
            /// <summary>
            /// Sets the current culture and CultureInfo
            /// </summary>
            /// <param name="culture">Language to be set</param>
            public static void SetLangauge(CultureInfo culture)
            {
                // The platform culture, the resource culture and the loader are all updated
                // together so that every text source uses the same language.
                DependencyService.Get<ILocale>().SetCulture(culture);
                AppResources.Culture = culture;
                LangResourceLoader.Instance.SetCultureInfo(culture);
                //Set persistency
                Language = AppResources.Culture.TwoLetterISOLanguageName.ToUpperInvariant();
            }
        }
        #endregion Localization Methods
    }

    public class GenderInfo
    {
        public Gender Value { get; set; }
        public string Text { get; set; }
    }

    public static class GenderList
    {
        public static List<GenderInfo> Get()
        {
            // The "-" entry with Gender.Invalid comes first, so a picker bound to this list starts
            // with no gender chosen.
            return new List<GenderInfo>() {
                new GenderInfo() { Text=  "-", Value = Gender.Invalid },
                new GenderInfo() { Text = AppResources.Female, Value = Gender.Female },
                new GenderInfo() { Text = AppResources.Male, Value = Gender.Male }
            };
        }
    }
}
