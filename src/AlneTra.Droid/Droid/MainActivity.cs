/*
 * Android entry activity: it initialises the platform libraries, registers the native services
 * that the shared code resolves through DependencyService, and then starts the Forms app. It also
 * forwards permission results to the libraries that requested them and sends the back key through
 * popups and modal pages.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AlneTra.Dependency;
using AlneTra.Droid.Dependency;
using FFImageLoading.Forms.Platform;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XFThemes.Dependencies;

namespace AlneTra.Droid
{
    [Activity(Label = "@string/app_name", Theme = "@style/MainTheme")]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            Popup.Init(this);
            Forms.Init(this, savedInstanceState);
            // The Forms maps initialiser and the renderer initialisers come after Forms.Init.
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            GoogleVisionBarCodeScanner.Droid.RendererInitializer.Init();
            CachedImageRenderer.Init(true);
            // The singletons are registered before LoadApplication, so they are in place before
            // any App code runs; NativeServices keeps this activity for its system-service calls.
            DependencyService.RegisterSingleton<ILocale>(new Locale());
            DependencyService.RegisterSingleton<IActivityRecognitionPermission>(new ActivityRecognitionPermission());
            DependencyService.RegisterSingleton<INativeServices>(new NativeServices(this));
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Both Essentials and ZXing get every request code, so each can complete a permission
            // request it started.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // An open Rg popup takes the key first. Without one, the modal pages that count
            // themselves in NApp.ModalCount close on the "Backwards" message.
            Popup.SendBackPressed(() =>
            {
                // The sender is an empty string, so only subscribers to "Backwards" that use
                // string as the sender type receive the message.
                if (NApp.IsModal)
                    MessagingCenter.Send(string.Empty, "Backwards");
                else
                    base.OnBackPressed();
            });
        }
    }
}
