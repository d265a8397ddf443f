using System.Collections.Generic;
using AlneTra.Utility;
using XFThemes;

namespace AlneTra.Carousel
{
    public static class Startup
    {
        public static void Configure()
        {
            // The theme is loaded before the app configuration is filled in.
            ThemeManager.LoadTheme(ThemeManager.Themes.Carousel);

            NApp.Configuration.iOSKey = "<ios-app-key>";
            NApp.Configuration.AndroidKey = "<android-app-key>";
            NApp.Configuration.StoreAppleId = "<apple-store-app-id>";
            NApp.Configuration.StoreAndroidId = "<android-store-app-id>";

            // "tr" must stay in SupportedLanguages below so the default can be selected.
            NApp.Configuration.DefaultLanguage = "tr";
            NApp.Configuration.OneSignalId = "<onesignal-app-id>";

            NApp.SupportedLanguages = new List<string>() { "tr", "en" };
            // The tenant id 27 appears both as TenantId and in the Abp.TenantId auth header, so
            // both must change together.
            NApp.Configuration.ApiManagerConfiguration = new MobileApiManagerConfig {
                ApiUrl = "https://crm.example",
                AuthRequired = false,
                AuthEndPoint = "/api/TokenAuth/Authenticate",
                TenantId = 27,
                AuthHeaders = new Dictionary<string, object> { { "Abp.TenantId", 27 } },
                AuthUserName = "mobileclient",
                AuthPassword = "<auth-password>",
                SharedPath = "api/services/loyalty/mobile",
                TimeOut = 60
            };
        }
    }
}
