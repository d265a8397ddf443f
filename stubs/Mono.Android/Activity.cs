// Stands in for Mono.Android's activities (Android.App, AndroidX.AppCompat.App) as the headless
// phone runs them: launching an activity creates it and calls OnCreate, then OnStart; Finish ends
// it; the back key and MoveTaskToBack send the app's task behind the home screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        internal bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        /// <summary>The user's answer to a permission request (the headless phone grants them without asking).</summary>
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        /// <summary>The back key: the task's root goes behind the home screen (Android 12 on), another activity ends.</summary>
        public virtual void OnBackPressed()
        {
            if (Host.Root == this)
                MoveTaskToBack(false);
            else
                Finish();
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            Host.Ended(this);
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            Host.ToBack();
            return true;
        }

        internal void Create(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            if (!IsFinishing)
                OnStart();
        }
    }

    /// <summary>
    /// Not an Android type: the device's side of this stand-in. The headless phone launches the app
    /// here as the home screen's launcher does, hears what the app's activities hand to the device,
    /// and finds the activity on top, which takes the back key.
    /// </summary>
    public static class Host
    {
        static readonly List<Activity> task = new List<Activity>();

        /// <summary>The activity the user sees: the top of the app's task.</summary>
        public static Activity Top => task.LastOrDefault();

        internal static Activity Root => task.FirstOrDefault();

        /// <summary>An activity handed its Xamarin.Forms application to the device (LoadApplication).</summary>
        public static event Action<Xamarin.Forms.Application> ApplicationLoaded;

        /// <summary>The app's task went behind the home screen.</summary>
        public static event Action MovedToBack;

        /// <summary>The user taps the app's icon: its activity marked MainLauncher starts.</summary>
        public static void Launch(Assembly app)
        {
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            new Context().StartActivity(new Intent(null, launcher));
        }

        internal static void Start(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            task.Add(activity);
            activity.Create(null);
        }

        internal static void Ended(Activity activity) => task.Remove(activity);

        internal static void Loaded(Xamarin.Forms.Application application) => ApplicationLoaded?.Invoke(application);

        internal static void ToBack() => MovedToBack?.Invoke();
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
