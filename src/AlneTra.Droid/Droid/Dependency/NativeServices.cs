/*
 * Gives the shared code Android-side answers through the activity passed in at construction: the
 * network operator name, a device identifier from the secure settings, the Wi-Fi MAC address, and
 * sending the app to the background.
 */
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.Provider;
using Android.Telephony;
using XFThemes;
using XFThemes.Dependencies;

namespace AlneTra.Droid.Dependency
{
    public class NativeServices : INativeServices
    {
        readonly Activity activity;

        public NativeServices(Activity activity)
        {
            this.activity = activity;
        }

        // The theme's colours are the app's own resources; the native screens keep the manifest's theme.
        public void OnThemeChanged(ThemeManager.Themes theme)
        {
        }

        public string GetServiceProvider() =>
            ((TelephonyManager)activity.GetSystemService(Context.TelephonyService))?.NetworkOperatorName;

        public string GetImei() =>
            Settings.Secure.GetString(activity.ContentResolver, Settings.Secure.AndroidId);

        public string GetMac() =>
            ((WifiManager)activity.GetSystemService(Context.WifiService))?.ConnectionInfo?.MacAddress;

        /// <summary>
        /// Passing true moves the whole task to the back whichever activity is on top, so the app
        /// is hidden, not finished.
        /// </summary>
        public void MinimizeApp() => activity.MoveTaskToBack(true);
    }
}
