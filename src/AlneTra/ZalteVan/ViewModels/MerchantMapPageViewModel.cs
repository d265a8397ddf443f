/*
 * Holds the map page's merchant with change notification, and a tap command that opens the map
 * page for a merchant, passing its id as the "id" query value.
 */
using ObriLix.Models;
using AlneTra.ZalteVan.Views;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	/// <summary>
	/// Holds the merchant shown on the map page.
	/// </summary>
	public class MerchantMapPageViewModel : BaseViewModel
	{
		/// <summary>
		/// Starts as an empty merchant, not null, so bindings have an object before one is
		/// assigned.
		/// </summary>
		private MerchantShortResult merchant = new MerchantShortResult();
		

		public MerchantMapPageViewModel()
		{
			Title = Resources.AppResources.lblShowMap;			

			ItemTappedCommand = new Command<object>(TappedCommandMethod);
		}
		
		public MerchantShortResult Merchant
		{
			get => merchant;
			set
			{
				merchant = value;
				// Raises "Merchant".
				OnPropertyChanged(nameof(Merchant));
			}
		}
		
		
		public ICommand ItemTappedCommand { get; }

		async void TappedCommandMethod(object obj)
		{

			var data = (obj as MerchantShortResult);
			await Shell.Current.GoToAsync($"{nameof(MerchantMapPage)}?id={data.Id}");
		}
	}
}
