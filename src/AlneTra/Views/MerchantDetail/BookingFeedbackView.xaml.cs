/*
 * A StackLayout whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.MerchantDetail
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingFeedbackView : StackLayout
    {
        public BookingFeedbackView()
        {
            // Builds the child views from the XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
