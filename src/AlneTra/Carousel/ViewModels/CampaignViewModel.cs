/*
 * Backs the campaign list screen with a brand chip filter. The constructor seeds Chips with an
 * "All" chip of Id 0 and selects it. InitAsync fetches campaigns. If there are any, it clears the
 * image memory cache and replaces Items. It then appends every brand from the service after the
 * "All" chip. An empty or null result shows an information alert instead. Exceptions are passed to
 * ExceptionManager. Tapping a campaign navigates to CampaignDetailPage with its id in the query.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using System.Windows.Input;
using AlneTra.Resources;
using AlneTra.Carousel.Services;
using AlneTra.Models;
using AlneTra.Carousel.Views;
using AlneTra.Carousel.Controls;
using System.ComponentModel;
using Carousel.Models;
using Syncfusion.DataSource.Extensions;
using System.Collections.ObjectModel;
using Syncfusion.ListView.XForms;
using AlneTra.Utility;
using FFImageLoading;

namespace AlneTra.Carousel.ViewModels
{
    public class CampaignViewModel : BaseViewModel
    {
        ObservableCollection<BrandModel> chips = new ObservableCollection<BrandModel>();
        ObservableCollection<BrandModel> selectedChips = new ObservableCollection<BrandModel>();
        ObservableCollection<CampaignShortResult> items = new ObservableCollection<CampaignShortResult>();

        public CampaignViewModel()
        {
            Title = AppResources.TabCampaignPage;

            // Id 0 marks the "All" chip. It is always at index 0 because it is added before any
            // brands.
            Chips.Add(new BrandModel { Id = 0, Name = AppResources.chipAll });
            SelectedChips.Add(Chips[0]);

            ItemTappedCommand = new Command<object>(TappedCommandMethod);
        }

        public ICommand ItemTappedCommand { get; }

        async void TappedCommandMethod(object obj)
        {
            var tappedItem = (obj as Syncfusion.ListView.XForms.ItemTappedEventArgs).ItemData as CampaignShortResult;

            // For example, campaign 12 builds the route "CampaignDetailPage?id=12".
            await Shell.Current.GoToAsync($"{nameof(CampaignDetailPage)}?id={tappedItem.CampaignId}");
        }

        public async Task InitAsync()
        {
            try
            {
                List<CampaignShortResult> data = await CarouselServices.GetCampaigns();

                if (data != null && data.Count > 0)
                {
                    // The FFImageLoading memory cache is cleared before the new items are bound.
                    // Campaign images are then loaded again instead of being served from memory.
                    ImageService.Instance.InvalidateMemoryCache();
                    Items = new ObservableCollection<CampaignShortResult>(data);
                    (await CarouselServices.GetBrands()).ForEach(b => Chips.Add(b));

                    // Returning here skips the no-campaign alert below. That alert therefore
                    // appears only when data is null or has no items.
                    return;
                }

                await Shell.Current.DisplayAlert(AppResources.warningInfo, AppResources.warningNoCampaign, AppResources.warningAccept);
            }
            catch (Exception e)
            {
                await ExceptionManager.HandleExceptionAsync(e, new Dictionary<string, string> { { "Task", "Campaign OnAppearing  API Connection" } });
            }
        }

        public new string Description { get; set; }
        public ObservableCollection<BrandModel> Chips
        {
            get => chips;
            set
            {
                chips = value;
                OnPropertyChanged("Chips");
            }
        }
        public ObservableCollection<BrandModel> SelectedChips
        {
            get => selectedChips;
            set
            {
                selectedChips = value;
                OnPropertyChanged("SelectedChips");
            }
        }

        public ObservableCollection<CampaignShortResult> Items
        {
            get => items;
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }

        public int Delay { get; set; }
    }
}
