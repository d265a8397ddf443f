/*
 * Xamarin.Forms page that binds a new AnimationPageViewModel before loading its XAML, then fades
 * LabelText in over three seconds each time the page appears.
 */
using AlneTra.Carousel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConstructionPage : ContentPage
    {
        public ConstructionPage()
        {
            BindingContext = new AnimationPageViewModel();

            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
           
            // Resetting to transparent makes the fade replay on every appearance, not only the
            // first.
            LabelText.Opacity = 0;

            await LabelText.FadeTo(1, 3000);
        }
    }
}
