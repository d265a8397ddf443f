/*
 * A resource dictionary whose XAML is compiled at build time, with all members kept from linker
 * trimming.
 */
namespace AlneTra.Themes
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers=true)]
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        
        public LightTheme()
        {
            // Fills the dictionary with its declared resources; without this call it stays empty.
            this.InitializeComponent();
        }
    }
}
