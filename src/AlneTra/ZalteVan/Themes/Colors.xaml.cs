/*
 * Resource dictionary compiled from XAML at build time, filled when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            // Loads the markup's entries; without it, the dictionary stays empty.
            InitializeComponent();
        }
    }
}
