/*
 * Resource dictionary whose entries come from its compiled XAML; Preserve keeps all its members
 * from linker removal.
 */
using AlneTra.ViewModels.MerchantDetail;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.MerchantDetail
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Loads the XAML-defined entries into this dictionary; without this call it stays
            // empty.
            InitializeComponent();
        }
    }
}
