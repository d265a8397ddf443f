/*
 * A Xamarin.Forms content view whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Login
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleEmailEntry : ContentView
    {
        public SimpleEmailEntry()
        {
            // Builds the children declared in the XAML; they stay unset until this runs.
            InitializeComponent();
        }
    }
}
