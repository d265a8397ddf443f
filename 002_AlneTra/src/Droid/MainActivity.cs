using Android.App;
using Android.OS;
using AlneTra.Dependency;
using AlneTra.Droid.Dependency;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XFThemes.Dependencies;

namespace AlneTra.Droid
{
    [Activity(Label = "@string/app_name")]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            DependencyService.RegisterSingleton<ILocale>(new Locale());
            DependencyService.RegisterSingleton<IActivityRecognitionPermission>(new ActivityRecognitionPermission());
            DependencyService.RegisterSingleton<INativeServices>(new NativeServices(this));
            LoadApplication(new App());
        }

        public override void OnBackPressed()
        {
            // The modal pages that count themselves in NApp.ModalCount close on the "Backwards" message.
            if (NApp.IsModal)
                MessagingCenter.Send(string.Empty, "Backwards");
            else
                base.OnBackPressed();
        }
    }
}
