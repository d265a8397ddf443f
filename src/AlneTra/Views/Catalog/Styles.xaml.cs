/*
 * Code-behind for a XAML resource dictionary, compiled at build time and kept whole by the linker.
 */
namespace AlneTra.Views.Catalog {
    [global::Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Styles : global::Xamarin.Forms.ResourceDictionary {

        public Styles() {
            // Loads the XAML-defined entries into this dictionary.
            this.InitializeComponent();
        }
    }
}
