/*
 * Loads campaigns for the campaign tab, plus the brand chips used to filter them, and opens a
 * campaign's detail page when an item is tapped. The constructor seeds the chips with an "all"
 * entry with Id 0 and selects it. InitAsync then fetches the campaigns, and the brands only if
 * there is at least one campaign. An empty or null campaign result shows an info alert instead,
 * and any exception is passed to ExceptionManager.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.Views;
using ObriLix.Models;
using FFImageLoading;
using AlneTra.Utility;
using Syncfusion.ListView.XForms;

namespace AlneTra.ZalteVan.ViewModels
{
    public class CampaignViewModel : BaseViewModel
    {
		private string description;
		private ObservableCollection<BrandModel> chips = new ObservableCollection<BrandModel>();
		private ObservableCollection<BrandModel> selectedChips = new ObservableCollection<BrandModel>();
		private ObservableCollection<CampaignShortResult> items = new ObservableCollection<CampaignShortResult>();

		/// <summary>
		/// Setting Description raises no change notification.
		/// </summary>
		public string Description { get => description; set => description = value; }
		
		public ObservableCollection<BrandModel> Chips { get => chips; set { chips = value; OnPropertyChanged(); }}
		public ObservableCollection<BrandModel> SelectedChips { get => selectedChips; set { selectedChips = value; OnPropertyChanged(); } }

		public async Task InitAsync()
		{

			try
			{
				var result = await ZalteVanServices.GetCampaigns();
				if (result != null && result.Count > 0)
				{
					// Clears FFImageLoading's memory cache so campaign images load afresh with the
					// new list.
					ImageService.Instance.InvalidateMemoryCache();
					Items = new ObservableCollection<CampaignShortResult>(result);

					var brands = await ZalteVanServices.GetBrands();

					// Brands are appended after the existing chips without clearing them, so a
					// second InitAsync call adds the same brands again.
					brands.ForEach(b =>
					{
						Chips.Add(b);
					});

				}
				else
				{
					await Shell.Current.DisplayAlert(Resources.AppResources.warningInfo, Resources.AppResources.warningNoCampaign, Resources.AppResources.warningAccept);
					
				}

				
			}
			catch (System.Exception ex)
			{
				await ExceptionManager.HandleExceptionAsync(ex, new System.Collections.Generic.Dictionary<string, string> { { "Task", "Campaign OnAppearing  API Connection" } });
			}
		}

		public CampaignViewModel()
        {
			Title = Resources.AppResources.TabCampaignPage;

			Chips.Add(new BrandModel { Id = 0, Name = Resources.AppResources.chipAll });
			// The selected chip is the same instance as Chips[0], the "all" entry.
			SelectedChips.Add(Chips[0]);
			ItemTappedCommand = new Command<object>(TappedCommandMethod);
		}
		public ICommand ItemTappedCommand { get; }

		async void TappedCommandMethod(object obj)
		{

			var data = (obj as Syncfusion.ListView.XForms.ItemTappedEventArgs).ItemData as CampaignShortResult;
			await Shell.Current.GoToAsync($"{nameof(CampaignDetailPage)}?id={data.CampaignId}");			
		}
		public ObservableCollection<CampaignShortResult> Items { get => items; set { items = value; OnPropertyChanged(); } }
		public int Delay { get; set; }
	}

}
