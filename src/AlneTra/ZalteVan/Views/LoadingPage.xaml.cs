/*
 * Loading page whose view model is created with the page and used as its binding context. Each
 * time the page appears, it starts the view model's Init without awaiting it.
 */
using AlneTra.ZalteVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmHelpers;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentPage
    {
        private LoadingViewModel ViewModel { get; set; } = new LoadingViewModel();

        public LoadingPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Utils.SafeFireAndForget(ViewModel.Init());
        }
    }
}
