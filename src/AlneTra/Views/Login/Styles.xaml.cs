/*
 * Backs a XAML resource dictionary whose compiled markup is loaded when the dictionary is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Login
{
	[Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class Styles : ResourceDictionary
	{
		public Styles()
		{
			// Loads the paired XAML's resources into this dictionary; skipping it leaves the
			// dictionary empty.
			InitializeComponent();
		}
	}
}
