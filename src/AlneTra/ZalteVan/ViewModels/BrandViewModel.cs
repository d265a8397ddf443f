/*
 * Loads the brand list from the service into a bindable collection. A tap on a brand becomes Shell
 * navigation to the merchant list filtered by that brand's Id. InitAsync must be called to load
 * data, since the constructor only sets the title and command.
 */
using ObriLix.Models;
using AlneTra.ZalteVan.Controls;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.Views;
using AlneTra.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class BrandViewModel : BaseViewModel
	{
		private ObservableCollection<BrandModel> brandList = new ObservableCollection<BrandModel>();

		public BrandViewModel()
		{
			Title = Resources.AppResources.TabBranchPage;
			ShowMerchantsCommand = new Command<object>(OnShowMerchants);
		}

		public async Task InitAsync()
		{

			try
			{
				var result = await ZalteVanServices.GetBrands();
				// Replacing the whole collection raises BrandList's change, so the list rebinds. A
				// null result throws here and is handled by the catch below.
				BrandList = new ObservableCollection<BrandModel>(result);
			}
			catch (System.Exception ex)
			{
				await ExceptionManager.HandleExceptionAsync(ex, new System.Collections.Generic.Dictionary<string, string> { { "Task", "Brand OnAppearing  API Connection" } });
			}
		}
		async void OnShowMerchants(object obj)
		{
			// Expects Syncfusion ItemTappedEventArgs. A brand with Id 7 gives the route
			// MerchantListPage?brandId=7.
			var data = (obj as Syncfusion.ListView.XForms.ItemTappedEventArgs).ItemData as BrandModel;
			await Shell.Current.GoToAsync($"{nameof(MerchantListPage)}?brandId={data.Id}");
		}
		public ObservableCollection<BrandModel> BrandList
		{
			get => brandList;
			set
			{
				brandList = value;
				OnPropertyChanged(nameof(BrandList));
			}
		}
	
		public ICommand ShowMerchantsCommand { get; }

	}

}
