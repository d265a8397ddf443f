/*
 * Shows a page bound to its own LoadingViewModel and starts that view model's Init each time the
 * page appears.
 */
using MvvmHelpers;
using AlneTra.Carousel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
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
            // Init runs on every appearance, not only the first, and is not awaited, so
            // OnAppearing returns at once.
            Utils.SafeFireAndForget(ViewModel.Init());
        }
    }
}
