/*
 * Loads merchants from the carousel service and converts them into MerchantData. It keeps only
 * those whose group matches the chosen sector and publishes the result as a bindable list. Tapping
 * a list item opens a booking page for that merchant as a modal, and the back command pops a modal
 * only when one is open. Init must be called after construction to fill the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Carousel.Models;
using MvvmHelpers.Commands;
using AlneTra.Carousel.Services;
using AlneTra.Models.Merchant;
using AlneTra.Views.MerchantDetail;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.ViewModels.Merchants
{
    [Preserve(AllMembers = true)]
    [DataContract]
    public class MerchantViewModel : NebulaBaseViewModel
    {
        #region Commands

        public AsyncCommand<Object> ItemTappedCommand { get; set; }

        public AsyncCommand<Object> BackButtonCommand { get; set; }
        #endregion



        public MerchantViewModel()
        {
            BackButtonCommand = new AsyncCommand<object>(BackButtonClicked);

            ItemTappedCommand = new AsyncCommand<object>(NavigateToNextPage);

            // MerchantSectorModel is always unset at this point, so the parameterless constructor
            // always filters by this fixed sector.
            if (string.IsNullOrWhiteSpace(MerchantSectorModel))
            {
                MerchantSectorModel = "YEME-İÇME";
            }
        }

        public MerchantViewModel(string merchantSectorModel)
        {
            BackButtonCommand = new AsyncCommand<object>(BackButtonClicked);

            ItemTappedCommand = new AsyncCommand<object>(NavigateToNextPage);

            IsModal = true;

            MerchantSectorModel = merchantSectorModel;
        }

        private async Task BackButtonClicked(Object obj)
        {
            // Checking the modal stack first means a back press with no modal open does nothing.
            if (Shell.Current.Navigation.ModalStack.Count > 0)
                await Shell.Current.Navigation.PopModalAsync();
        }

        [DataMember(Name = "merchantList")]
        public ObservableCollection<MerchantData> MerchantList
        {
            get => merchantList;
            set
            {
                merchantList = value;
                OnPropertyChanged(nameof(MerchantList));
            }
        }

        public string MerchantSectorModel { get; set; }
        public bool IsModal { get; set; }

        ObservableCollection<MerchantData> merchantList;

        async Task NavigateToNextPage(object selectedItem)
        {
            // Expects the Syncfusion ItemTappedEventArgs raised by the list view, and casts the
            // tapped row's data to MerchantData.
            var item = (selectedItem as Syncfusion.ListView.XForms.ItemTappedEventArgs).ItemData as MerchantData;

            await Shell.Current.Navigation.PushModalAsync(new RoomBookingPage(item));
        }

        public async Task Init()
        {
            var carouselItemListTask = CarouselServices.GetMerchants();

            var carouselItemList = await carouselItemListTask;

            // Logo, small logo and preview images all take the same resized image URL, and
            // Description repeats Name.
            MerchantList = new ObservableCollection<MerchantData>(
                carouselItemList.Select(x => new MerchantData
                {
                    Description = x.Name,
                    Floor = x.Floor,
                    Group = x.SegmentGroup,
                    LogoImage = x.ResizedImageUrl,
                    LogoSmallImage = x.ResizedImageUrl,
                    Name = x.Name,
                    Offer = x.Offer,
                    Phone = x.Phone,
                    PreviewImage = x.ResizedImageUrl,
                    Images = x.Images,
                    Sector = x.Segment
                })
                );

            // Replaces the list a second time with only merchants whose Group equals
            // MerchantSectorModel, so bound views get two change notifications per Init call.
            MerchantList = new ObservableCollection<MerchantData>(MerchantList.Where(x => x.Group == MerchantSectorModel).ToList());
        }
    }
}
