using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Settings {
    
    
    /// <summary>
    /// Styles
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers=true)]
    public partial class Styles : Xamarin.Forms.ResourceDictionary {
        public Styles() {
            // Builds the keyed styles of Styles.cs; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
