using System.Collections.Generic;
using AlneTra.Models.Merchant;
using AlneTra.Models.MerchantDetail;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.ViewModels.MerchantDetail
{
    /// <summary>
    /// View model of the shop detail page, which the shop lists open modally: the shop, its
    /// detail lines and its images. Back closes the modal page.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RoomBookingPageViewModel : NebulaBaseViewModel
    {
        private List<RoomDetail> previewImages;

        private MerchantData merchantData;

        public RoomDetail RoomDetail { get; } = new RoomDetail();

        public List<RoomDetail> PreviewImages
        {
            get => previewImages;
            set => SetProperty(ref previewImages, value);
        }

        public MerchantData MerchantData
        {
            get => merchantData;
            set => SetProperty(ref merchantData, value);
        }

        public override Command BackButtonCommand { get; set; } = new Command<object>(async obj => await Shell.Current.Navigation.PopModalAsync());
    }
}
