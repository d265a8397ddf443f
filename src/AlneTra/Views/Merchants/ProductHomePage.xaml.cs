/*
 * Shows the merchant product home page, binding it to a data-service view model and logging each
 * appearance to a tracking manager.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using AlneTra.Services;
using AlneTra.DataService;
using AlneTra.Utility;

namespace AlneTra.Views.Merchants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class ProductHomePage : ContentPage
    {
        public ProductHomePage()
        {
            InitializeComponent();

            BindingContext = ProductHomeDataService.Instance.ProductHomePageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // GetType() gives the runtime type, so this reports "PageProductHomePage", or a
            // subclass's own name.
            string pageName = "Page" + GetType().Name;
            TrackingManager.TrackPage(pageName);
        }
    }
}
