/*
 * Plain WebView subclass that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace AlneTra.Controls
{
    public class MyWebView : WebView
    {
        public MyWebView()
        {
        }
    }
}
