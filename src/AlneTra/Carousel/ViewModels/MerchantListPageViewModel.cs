/*
 * Holds the merchants a list page binds to and turns a tap on one into Shell navigation to
 * MerchantMapPage, passing that merchant's Id as the merchantId query value.
 */
using Carousel.Models;
using AlneTra.Carousel.Views;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    /// <summary>
    /// Lists stores and opens the map for the tapped one.
    /// </summary>
    public class MerchantListPageViewModel : BaseViewModel
    {
        private ObservableCollection<MerchantShortResult> merchantList = new ObservableCollection<MerchantShortResult>();

        public MerchantListPageViewModel()
        {
            ItemTappedCommand = new Command<object>(TappedCommandMethod);
        }

        public ObservableCollection<MerchantShortResult> MerchantList
        {
            get => merchantList;
            set
            {
                merchantList = value;
                // Replacing the whole collection raises this change so bound lists pick up the new
                // instance.
                OnPropertyChanged(nameof(MerchantList));
            }
        }

        public ICommand ItemTappedCommand { get; }

        /// <summary>
        /// The parameter is the merchant itself.
        /// </summary>
        async void TappedCommandMethod(object obj)
        {
            var merchant = obj as MerchantShortResult;
            // The route is the page type's name plus the query, so an Id of 7 gives
            // "MerchantMapPage?merchantId=7".
            await Shell.Current.GoToAsync($"{nameof(MerchantMapPage)}?merchantId={merchant.Id}");
        }
    }
}
