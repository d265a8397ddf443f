// Stands in for the rest of Mono.Android that the head's files name: Android.OS, Android.Views,
// Android.Runtime, Android.Manifest, Android.Icu.Util, Java.Util.Locale and AndroidX.Core.Content.
// The headless phone is an English (en_US) device on Android 12 (API 31).
namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            public static int SdkInt => 31;
        }
    }
}

namespace Android.Views
{
    public class MotionEvent
    {
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The resource ids of referenced libraries are already final in this app: nothing to update.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ActivityRecognition = "android.permission.ACTIVITY_RECOGNITION";
        }
    }
}

namespace Android.Icu.Util
{
    public class Calendar
    {
    }
}

namespace Java.Util
{
    public class Locale
    {
        readonly string language, country;

        public Locale(string language, string country)
        {
            this.language = language;
            this.country = country;
        }

        /// <summary>The device's language.</summary>
        public static Locale Default { get; } = new Locale("en", "US");

        public override string ToString() => language + "_" + country;
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
    }
}
