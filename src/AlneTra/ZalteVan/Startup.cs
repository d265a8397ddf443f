/*
 * Applies this brand's app-wide settings: it loads the ZalteVan theme and fills NApp.Configuration
 * with store and push identifiers, languages and the API client setup.
 */
using System.Collections.Generic;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.ZalteVan.Views;
using AlneTra.Resources;
using AlneTra.Utility;
using Xamarin.Forms;
using XFThemes;

namespace AlneTra.ZalteVan
{
    public static class Startup
    {
        public static void Configure()
        {
            ThemeManager.LoadTheme(ThemeManager.Themes.ZalteVan);

            NApp.Configuration.iOSKey = "<ios-app-key>";
            NApp.Configuration.AndroidKey = "<android-app-key>";
            NApp.Configuration.StoreAppleId = "<apple-store-app-id>";
            NApp.Configuration.StoreAndroidId = "<android-store-app-id>";

            // The default language "az" also appears in the supported list below.
            NApp.Configuration.DefaultLanguage = "az";
            NApp.Configuration.OneSignalId = "<onesignal-app-id>";

            NApp.SupportedLanguages = new List<string>() { "az", "ru" };
            // The tenant id is given twice, as TenantId and as the value of the "Abp.TenantId"
            // auth header, so the two should stay equal.
            NApp.Configuration.ApiManagerConfiguration = new MobileApiManagerConfig {
                ApiUrl = "https://crm.example",
                AuthRequired = false,
                AuthEndPoint = "/api/TokenAuth/Authenticate",
                TenantId = 3,
                AuthHeaders = new Dictionary<string, object> { { "Abp.TenantId", 3 } },
                AuthUserName = "mobileclient",
                AuthPassword = "<auth-password>",
                SharedPath = "api/services/loyalty/mobile",
                TimeOut = 60
            };
        }
    }
}
