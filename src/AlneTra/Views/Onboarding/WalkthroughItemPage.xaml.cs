/*
 * A content view whose layout comes from compiled XAML, loaded when it is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughItemPage : ContentView
    {
        public WalkthroughItemPage()
        {
            // Without this call, the children declared in XAML are never created.
            InitializeComponent();
        }
    }
}
