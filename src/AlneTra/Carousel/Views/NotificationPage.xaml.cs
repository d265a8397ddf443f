/*
 * Shows the notification log and, on each appearance, chooses between a login prompt, an
 * empty-list message and the list. The notifications are copied from the service once, at
 * construction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AlneTra.Carousel.Services;
using AlneTra.Carousel.ViewModels;
using AlneTra.Resources;
using System.Collections.ObjectModel;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        NotificationPageViewModel ViewModel = new NotificationPageViewModel();

        public NotificationPage()
        {

            // Entries added to the service list after construction do not appear here.
            ViewModel.Notifications =
                new ObservableCollection<global::Carousel.Models.MessageLogModel>(CarouselServices.NotificationList);


            // Set before InitializeComponent so the XAML bindings resolve against the view model.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The tab host is prepared only when the template supplies one, with the tab index set
            // to 4 first.
            var childTab = GetTemplateChild("TabHost");
            if (childTab != null)
            {
                GlobalResources.Current.TabIndex = 4;
                (childTab as Sharpnado.Tabs.TabHostView).Prepare();
            }

            // A customer id of zero or less counts as logged out, and this check comes before the
            // empty-list check.
            if (CarouselServices.Fields.CustomerId <= 0)
            {
                stackNoLogin.IsVisible = true;
                stackNoNotifications.IsVisible = false;
                NotificationListView.IsVisible = false;
                return;
            }

            if (ViewModel.Notifications.Count == 0)
            {
                stackNoLogin.IsVisible = false;
                stackNoNotifications.IsVisible = true;
                NotificationListView.IsVisible = false;

                return;
            }

            NotificationListView.IsVisible = true;

        }

        private async void settingsButton_Clicked(object sender, EventArgs e)
        {
            // The action depends on the button's localized text, and any other label does nothing.
            if((sender as Button).Text == AppResources.btnLogin)
                await Shell.Current.GoToAsync("//LoginPage");
            else if((sender as Button).Text == AppResources.OKText)
                await NApp.GoHomePage();
        }

    }
}
