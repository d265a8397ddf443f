// Stands in for Mono.Android's Android.Content and what a context hands out (Android.Provider,
// Android.Telephony, Android.Net.Wifi): the headless phone's fixed identity, as the device's
// settings, network operator and Wi-Fi (with the MAC address Android gives apps) report it.
using System;
using Android.Net.Wifi;
using Android.Telephony;

namespace Android.Content
{
    public class Context
    {
        public const string TelephonyService = "phone";
        public const string WifiService = "wifi";

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual void StartActivity(Intent intent) => App.Host.Start(intent);

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case TelephonyService:
                    return new TelephonyManager();
                case WifiService:
                    return new WifiManager();
                default:
                    return null;
            }
        }
    }

    public class ContentResolver
    {
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        internal Type Component { get; }

        // Each launch starts a new activity here: no flag changes that.
        public Intent AddFlags(ActivityFlags flags) => this;
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        SingleTop = 0x20000000
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(Content.ContentResolver resolver, string name) =>
                name == AndroidId ? "5a17e2d0c4b93f68" : null;
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        public string NetworkOperatorName => "Headless Mobile";
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager
    {
        public WifiInfo ConnectionInfo { get; } = new WifiInfo();
    }

    public class WifiInfo
    {
        // Android 6 and later give every app this address in place of the real one.
        public string MacAddress => "02:00:00:00:00:00";
    }
}
