/*
 * Code-behind for a StackLayout whose content comes from XAML compiled at build time, with all
 * members kept by the linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Detail
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackView : StackLayout
    {
        public FeedbackView()
        {
            // Builds the XAML-defined children, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
