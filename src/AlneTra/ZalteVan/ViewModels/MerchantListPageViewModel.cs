/*
 * Holds the merchants for a list page and opens the map page for a tapped merchant by its Id. The
 * list is replaced as a whole through MerchantList. The title reuses the campaign tab text.
 */
using ObriLix.Models;
using AlneTra.ZalteVan.Controls;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.Views;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class MerchantListPageViewModel : BaseViewModel
	{
		private ObservableCollection<MerchantShortResult> merchantList = new ObservableCollection<MerchantShortResult>();
		
		
		public MerchantListPageViewModel()
		{
			Title = Resources.AppResources.TabCampaignPage;
			
			ItemTappedCommand = new Command<object>(TappedCommandMethod);
		}
		
		
		
		public ObservableCollection<MerchantShortResult> MerchantList
		{
			get => merchantList;
			set
			{
				merchantList = value;
				// Raises "MerchantList", so a binding to MerchantList is told of a new list.
				OnPropertyChanged(nameof(MerchantList));
			}
		}
		
		public ICommand ItemTappedCommand { get; }

		async void TappedCommandMethod(object obj)
		{

			// Unlike the other list pages, the parameter is the merchant itself, not tap event
			// args. Anything else gives null, and reading Id then throws.
			var data = (obj as MerchantShortResult);
			await Shell.Current.GoToAsync($"{nameof(MerchantMapPage)}?merchantId={data.Id}");

		}

	}
}
