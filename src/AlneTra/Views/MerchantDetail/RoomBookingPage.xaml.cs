/*
 * Builds a room booking page from merchant data by filling a new view model and binding it. While
 * the page is visible, it counts itself in NApp.ModalCount and passes "Backwards" messages to the
 * view model's back command. The hardware back button is swallowed.
 */
using System;
using System.Linq;
using AlneTra.Models.MerchantDetail;
using AlneTra.ViewModels.MerchantDetail;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using AlneTra.Utility;
using AlneTra.Models.Merchant;
using Rg.Plugins.Popup.Services;

namespace AlneTra.Views.MerchantDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class RoomBookingPage : ContentPage
    {
        public RoomBookingPage(MerchantData data) : this()
        {
            var vm = new RoomBookingPageViewModel();
            vm.RoomDetail.Name = data.Name;
            // The merchant's floor value is shown as the room address.
            vm.RoomDetail.Address = data.Floor;
            vm.RoomDetail.PhoneNumber = data.Phone;

            vm.MerchantData = data;

            // Each merchant image becomes a RoomDetail holding only its media URL, in the same
            // order.
            vm.PreviewImages = data.Images.Select(x => new RoomDetail() { ImagePath = x.MediaUrl }).ToList();

            Title = data.Name;

            this.BindingContext = vm;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page does not close on it.
            return true;
        }

        protected override void OnAppearing()
        {
            TrackingManager.TrackPage("Page" + this.GetType().Name);

            // Subscribing on appear and unsubscribing on disappear keeps the handler active only
            // while the page is visible.
            MessagingCenter.Subscribe<string>(this, "Backwards", (sender) =>
            {
                (this.BindingContext as RoomBookingPageViewModel).BackButtonCommand.Execute(this);
            });

            NApp.ModalCount++;
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<string>(this, "Backwards");

            // Balances the increment in OnAppearing.
            NApp.ModalCount--;
        }
    }
}
