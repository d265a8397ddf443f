/*
 * Code-behind for a XAML resource dictionary, compiled at build time and kept from linker
 * trimming.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Detail
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	public partial class Styles : ResourceDictionary
	{
		public Styles()
		{
			// Loads the entries declared in the paired XAML into this dictionary.
			InitializeComponent();
		}
	}
}
