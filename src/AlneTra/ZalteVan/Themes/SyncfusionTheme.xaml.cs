/*
 * Resource dictionary filled from its paired XAML markup, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncfusionTheme : ResourceDictionary
    {
        public SyncfusionTheme()
        {
            // Adds the resources declared in the XAML; without this call the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
