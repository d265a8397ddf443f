// Stands in for the Android part of Xamarin.Forms (Xamarin.Forms.Platform.Android): Forms.Init,
// ExportRenderer, the activity that hosts the app (LoadApplication hands the app to the device,
// OnStart starts it, the back key goes to the page on top) and the web view's renderer base.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Xamarin.Forms
{
    public static class Forms
    {
        // The headless phone set the platform services (Device.PlatformServices, Device.Info)
        // before it launched the app: nothing is left to set up here.
        public static void Init(Context activity, Bundle bundle)
        {
        }
    }

    /// <summary>Names the renderer of a view on Android (nothing is rendered on the headless phone).</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Host.Loaded(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        /// <summary>Xamarin.Forms' own back handling: the modal page on top, else the main page; unhandled, the activity's.</summary>
        public override void OnBackPressed()
        {
            var main = application?.MainPage;
            if (main != null)
            {
                var modals = main.Navigation.ModalStack;
                if (modals.Count > 0)
                {
                    if (!modals[modals.Count - 1].SendBackButtonPressed())
                        _ = main.Navigation.PopModalAsync();
                    return;
                }
                if (main.SendBackButtonPressed())
                    return;
            }
            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
    }

    /// <summary>The renderer base of a web view (no native view is drawn on the headless phone).</summary>
    public class WebViewRenderer
    {
        public WebViewRenderer(Context context)
        {
        }

        public IViewParent Parent { get; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
        }

        public virtual bool DispatchTouchEvent(MotionEvent e) => false;
    }
}
