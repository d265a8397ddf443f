/*
 * A resource dictionary whose constructor loads the resources declared in its paired XAML markup.
 */
using Xamarin.Forms;

namespace XFThemes.ThemeResources
{
	public partial class CarouselTheme : ResourceDictionary
	{
		public CarouselTheme()
		{
			InitializeComponent();
		}
	}
}
