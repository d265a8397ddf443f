/*
 * Shows a page bound to an AnimationPageViewModel and fades its LabelText in over three seconds
 * whenever the page appears.
 */
namespace AlneTra.ZalteVan.Views
{
    using Lottie.Forms;

    using AlneTra.ZalteVan.ViewModels;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConstructionPage : ContentPage
    {
        public ConstructionPage()
        {
            this.BindingContext = new AnimationPageViewModel();
            this.InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Resetting opacity to zero first makes the fade run again on every appearance, not
            // only the first.
            this.LabelText.Opacity = 0;
            await this.LabelText.FadeTo(1, 3000);
        }
    }
}
