/*
 * Shows the signed-in customer's notifications. The constructor copies the service's notification
 * list into the view model before the XAML loads. Each time the page appears, it prepares the tab
 * host and then shows one of three views: a login prompt, an empty-list message, or the list
 * itself. A shared button handler picks its navigation target from the button's text.
 */
using System;
using ObriLix.Models;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.ZalteVan.Services;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Resources;
using Sharpnado.Tabs;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        private readonly NotificationPageViewModel ViewModel = new NotificationPageViewModel();

        public NotificationPage()
        {
            // The list is copied once here, so later changes to the service list do not show until
            // a new page is built.
            ViewModel.Notifications = new ObservableCollection<MessageLogModel>(ZalteVanServices.NotificationList);

            this.BindingContext = ViewModel;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            var tabHost = this.GetTemplateChild("TabHost");
            if (tabHost != null)
            {
                GlobalResources.Current.TabIndex = 4;
                (tabHost as TabHostView).Prepare();
            }

            #region
            // A customer id of zero or below counts as not logged in, and the count check is
            // skipped.
            if (ZalteVanServices.Fields.CustomerId <= 0)
            {
                this.stackNoLogin.IsVisible = true;
                this.stackNoNotifications.IsVisible = false;
                this.NotificationListView.IsVisible = false;
                return;
            }
            if (ViewModel.Notifications.Count == 0)
            {
                this.stackNoLogin.IsVisible = false;
                this.stackNoNotifications.IsVisible = true;
                this.NotificationListView.IsVisible = false;
                return;
            }
            // Only the list is shown here, and the two message stacks keep their current
            // visibility.
            this.NotificationListView.IsVisible = true;
            #endregion
        }
        private async void settingsButton_Clicked(object sender, EventArgs e)
        {
            // The button text chooses the action, so any other text does nothing.
            if ((sender as Button).Text == AppResources.btnLogin)
            {
                await Shell.Current.GoToAsync("//LoginPage");

            }
            else if ((sender as Button).Text == AppResources.OKText)
            {
                await NApp.GoHomePage();
            }
        }


    }
}
