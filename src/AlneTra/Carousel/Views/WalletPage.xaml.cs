/*
 * Shows a wallet page whose view model is loaded each time the page appears, then bound to the
 * page and its prize list.
 */
using System;
using AlneTra.Carousel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalletPage : ContentPage
    {
        WalletPageViewModel ViewModel = new WalletPageViewModel();
        public WalletPage()
        {
            ViewModel.Title = "Cüzdanım";
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The runtime type name gives "PageWalletPage" here.
            await Utility.TrackingManager.TrackPageAsync($"Page{this.GetType().Name}");
            await ViewModel.Init();
            // Binding waits until Init finishes, so the page and list read loaded data.
            BindingContext = ViewModel;
            listView.ItemsSource = ViewModel.PrizeList;
        }
    }
}
