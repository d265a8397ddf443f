/*
 * Android renderer for MyWebView that keeps touch gestures inside the web view instead of letting
 * enclosing views take them.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms.Platform.Android;
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlneTra.Controls.MyWebView), typeof(AlneTra.Droid.Renderers.MyWebViewRenderer))]
namespace AlneTra.Droid.Renderers
{
    class MyWebViewRenderer : WebViewRenderer
    {

        public MyWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

        }
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Asking the parent not to intercept on every dispatched event stops scrolling
            // containers around the web view from claiming the gesture, so the page scrolls
            // itself.
            Parent.RequestDisallowInterceptTouchEvent(true);

            return base.DispatchTouchEvent(e);
        }
    }
}
