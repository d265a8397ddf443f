/*
 * Backs a XAML resource dictionary that is compiled at build time and kept intact by the linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Graphics;
using Syncfusion.XForms.Buttons;

namespace AlneTra.Views.Onboarding {
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary {
        public Styles() {
            // Fills this dictionary from its XAML; without this call it stays empty.
            InitializeComponent();
        }
    }
}
