/*
 * Code-behind for a page that creates its own view model, binds to it, and asks it to initialise
 * whenever the page appears.
 */
using AlneTra.ZalteVan.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using AlneTra.ZalteVan.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Helper;
using Com.OneSignal;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : ContentPage
    {
        TransactionPageViewModel ViewModel = new TransactionPageViewModel();
        public TransactionsPage()
        {
            // The binding context is set before the XAML loads, so its bindings resolve against
            // this view model from the start.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        private void listView_ScrollStateChanged(object sender, ScrollStateChangedEventArgs e)
        {
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so Init repeats each time the user returns to the
            // page.
            await ViewModel.Init();
        }
    }
}
