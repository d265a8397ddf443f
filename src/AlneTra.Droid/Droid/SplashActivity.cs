/*
 * Launcher activity that shows the splash theme, then immediately starts MainActivity and closes
 * itself.
 */
using Android.App;
using AndroidX.AppCompat.App;
using Android.OS;
using Android.Content;
using Android.Icu.Util;
using Android.Content.PM;

namespace AlneTra.Droid
{
    [Activity(Label = "@string/app_name", Theme = "@style/SplashTheme", MainLauncher = true)]

    public class SplashActivity : AppCompatActivity
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            //create intent to open main activity
            Intent mainActivity = new Intent(this, typeof(MainActivity));

            // ClearTop together with SingleTop reuses a MainActivity already in the task instead
            // of stacking a new copy.
            mainActivity.AddFlags(ActivityFlags.ClearTop);
            mainActivity.AddFlags(ActivityFlags.SingleTop);

            //Start the intent
            this.StartActivity(mainActivity);
            // Finishing takes the splash off the back stack, so pressing Back from MainActivity
            // does not return to it.
            this.Finish();
        }

    }
}
