/*
 * Code-behind for a resource dictionary defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Merchant
{
    [XamlCompilation(XamlCompilationOptions.Compile)]


    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Fills the dictionary from its XAML markup.
            InitializeComponent();
        }
    }
}
