/*
 * Resource dictionary defined in XAML; constructing it loads the compiled markup that fills it
 * with resources.
 */
#pragma warning disable XFU001 // Dynamic resource should not be used for property or Setter values
#pragma warning disable RECS0145

using Xamarin.Forms;

namespace AlneTra.Views.Templates
{
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class Styles : ResourceDictionary
	{
		public Styles()
		{
			// Without this call, the dictionary's XAML-defined entries are never added.
			InitializeComponent();
		}
	}
}
