/*
 * Supplies a XAML-backed resource dictionary and a helper whose control template places templated
 * content inside a scroll view with no visible vertical scroll bar.
 */
using Syncfusion.XForms.Buttons;
using AlneTra.Helpers;
using Rg.Plugins.Popup.Extensions;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using AlneTra.Resources;

namespace AlneTra.Views.Detail
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Fills this dictionary with the resources declared in its XAML.
            InitializeComponent();
        }

        private static ControlTemplate CreateScrollableContentTemplate()
        {
            // The factory runs whenever the template is applied, so each control gets its own
            // ScrollView and ContentPresenter.
            return new ControlTemplate(() =>
            {
                var scrollView = new ScrollView
                {
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                    Content = new ContentPresenter()
                };
                return scrollView;
            });
        }
    }
}
