/*
 * Resource dictionary whose entries come from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace 
AlneTra.Carousel.Themes
{
  [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SyncfusionTheme: ResourceDictionary
	{
		/// <summary>
		/// InitializeComponent fills this dictionary with the resources declared in the XAML.
		/// </summary>
		public SyncfusionTheme() => InitializeComponent ();
  }
}
