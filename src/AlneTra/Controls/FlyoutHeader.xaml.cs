/*
 * XAML-compiled view whose constructor only loads its markup through InitializeComponent.
 */
using Xamarin.Forms.Xaml;

namespace AlneTra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutHeader
    {
        public FlyoutHeader()
        {
            InitializeComponent();
        }
    }
}
