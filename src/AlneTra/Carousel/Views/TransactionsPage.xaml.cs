/*
 * Xamarin.Forms page that binds its view model as the binding context and awaits the view model's
 * Init each time the page appears.
 */
using AlneTra.ZalteVan.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : ContentPage
    {
        TransactionPageViewModel ViewModel = new TransactionPageViewModel();

        public TransactionsPage()
        {
            // Set before InitializeComponent so elements created from XAML already inherit the
            // view model as their binding context.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        private void listView_ScrollStateChanged(object sender, ScrollStateChangedEventArgs e)
        {
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first.
            await ViewModel.Init();
        }
    }
}
