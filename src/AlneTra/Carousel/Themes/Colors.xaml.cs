/*
 * A XAML-compiled resource dictionary whose entries come from its paired markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Themes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Colors : ResourceDictionary
	{
		public Colors()
		{
			// Loads the markup's resources into this dictionary.
			InitializeComponent();
		}
	}
}
