/*
 * Builds a control template that wraps a control's templated content in a scroll view whose
 * vertical scroll bar stays hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace AlneTra.Views.MerchantDetail
{
    public partial class Styles : ResourceDictionary
    {
        internal static ControlTemplate CreateScrollContentTemplate()
        {
            // The factory runs each time the template is applied, so each control gets its own
            // presenter and scroll view.
            return new ControlTemplate(() =>
            {
                var presenter = new ContentPresenter();
                var scrollView = new ScrollView
                {
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                    Content = presenter
                };
                return scrollView;
            });
        }
    }
}
