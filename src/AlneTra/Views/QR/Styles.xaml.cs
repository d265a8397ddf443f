/*
 * Resource dictionary whose XAML is compiled at build time, with all members kept through linking.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.QR
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent fills this dictionary with the resources declared in its XAML.
        /// </summary>
        public Styles() => InitializeComponent();
    }
}
