/*
 * Holds only a plain login flag for the Shell; setting it raises no change notification.
 */
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.Views;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class AppShellViewModel : BaseViewModel
	{
		
		public bool IsLoggedIn { get; set; }
		
		public AppShellViewModel()
		{
			
		}

	}
}
