/*
 * Code-behind for a reusable content view whose layout is defined in XAML and compiled ahead of
 * time, then loaded when the view is constructed.
 */
using Syncfusion.XForms.MaskedEdit;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Login
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[Preserve(AllMembers = true)]
	public partial class SimplePhoneEntry : ContentView
	{
        public SimplePhoneEntry()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // call runs.
            InitializeComponent ();
        }

        public string Test { get; set; }

        private void PhoneEntry_ValueChanged(object sender, Syncfusion.XForms.MaskedEdit.ValueChangedEventArgs eventArgs)
        {
        }
    }
}
