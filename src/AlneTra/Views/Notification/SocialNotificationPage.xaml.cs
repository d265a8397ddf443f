using System;
using System.Linq;
using System.Threading.Tasks;
using AlneTra.Carousel.Services;
using AlneTra.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Notification
{
    /// <summary>
    /// The signed-in customer's notifications, newest first. Without a signed-in customer the
    /// service returns none and the "no notifications" text shows.
    /// </summary>
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialNotificationPage : ContentPage
    {
        public SocialNotificationPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // As on the other modal pages, the device back key comes as the "Backwards" message.
            return true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            TrackingManager.TrackPage("Page" + GetType().Name);

            // Paired with the Unsubscribe and the decrement in OnDisappearing.
            MessagingCenter.Subscribe<string>(this, "Backwards", async sender => await CloseAsync());
            NApp.ModalCount++;

            var notifications = await CarouselServices.GetNotifications();
            notificationList.ItemsSource = notifications.OrderByDescending(x => x.SentDate).ToList();
            noNotifications.IsVisible = notifications.Count == 0;
            notificationList.IsVisible = notifications.Count > 0;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(this, "Backwards");
            NApp.ModalCount--;
        }

        private async void BackButton_Tapped(object sender, EventArgs e)
        {
            await CloseAsync();
        }

        /// <summary>
        /// The settings page opens this page modally; the "notifications" route pushes it.
        /// </summary>
        private Task CloseAsync()
        {
            var navigation = Shell.Current?.Navigation ?? Navigation;
            if (navigation.ModalStack.Contains(this))
                return navigation.PopModalAsync();

            return navigation.PopAsync();
        }
    }
}
