/*
 * A resource dictionary whose entries come from its compiled XAML, loaded when an instance is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Templates
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Fills this dictionary from the paired XAML; without this call the instance holds no
            // entries.
            InitializeComponent();
        }
    }
}
