/*
 * Builds a resource dictionary whose entries are declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZalteVanTheme : ResourceDictionary
    {
        public ZalteVanTheme()
        {
            // Loads the XAML entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
