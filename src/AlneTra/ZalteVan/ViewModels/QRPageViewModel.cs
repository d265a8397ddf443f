
/*
 * Only sets the QR tab title; the view model holds no other state.
 */
namespace AlneTra.ZalteVan.ViewModels
{
	public class QRPageViewModel : BaseViewModel
	{       

		public QRPageViewModel()
		{
			Title = Resources.AppResources.TabQR;
		}
    }
}
