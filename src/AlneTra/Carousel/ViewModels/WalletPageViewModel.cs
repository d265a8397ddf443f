/*
 * Loads the customer's won prizes from CarouselServices into a bindable collection and shows a
 * tapped prize in a popup. The list stays empty until Init is awaited. Taps arrive as Syncfusion
 * list view event args, and the prize is taken from their ItemData before a PopupImage is pushed.
 */
using AlneTra.Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Controls;
using AlneTra.Resources;
using AlneTra.Utility;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    /// <summary>
    /// The prizes the customer has won; tapping one shows it in full.
    /// </summary>
    public class WalletPageViewModel : BaseViewModel
    {
        ObservableCollection<MobilePrizeListItem> prizeList = new ObservableCollection<MobilePrizeListItem>();

        public WalletPageViewModel()
        {
            ItemTappedCommand = new Command<object>(TappedCommandMethod);
        }

        public ObservableCollection<MobilePrizeListItem> PrizeList
        {
            get => prizeList;
            set
            {
                prizeList = value;
                // The name is a string literal, so renaming the property means changing it here
                // too.
                OnPropertyChanged("PrizeList");
            }
        }

        public ICommand ItemTappedCommand { get; }

        /// <summary>
        /// Reloads the won prizes. On an error the previous list stays.
        /// </summary>
        public async Task Init()
        {
            try
            {
                var data = await CarouselServices.GetCampaignPrizes();
                // A null result becomes an empty list, so the view clears rather than showing a
                // null source.
                PrizeList = new ObservableCollection<MobilePrizeListItem>(data ?? new List<MobilePrizeListItem>());
            }
            catch (Exception e)
            {
                // The exception is reported with a task tag and not rethrown, so awaiting Init
                // completes normally.
                await ExceptionManager.HandleExceptionAsync(e, new Dictionary<string, string> { { "Task", "Wallet OnAppearing API Connection" } });
            }
        }

        /// <summary>
        /// The parameter is the SfListView ItemTappedEventArgs with a MobilePrizeListItem as
        /// ItemData.
        /// </summary>
        async void TappedCommandMethod(object obj)
        {
            var prize = (obj as Syncfusion.ListView.XForms.ItemTappedEventArgs)?.ItemData as MobilePrizeListItem;
            // Taps with other argument types or other item data end here.
            if (prize == null)
                return;

            // The first argument joins a fixed prefix with the Id, so Id 12 gives "WalletPrize12".
            await PopupNavigation.Instance.PushAsync(new PopupImage($"WalletPrize{prize.Id}", prize.Description, prize.MediaUrl, true, null, null, AppResources.Ok));
        }
    }
}
