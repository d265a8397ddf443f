/*
 * Shows a page bound to a MerchantViewModel whose title bar can swap between a title and a search
 * box. The view model is created and set as binding context before InitializeComponent, then
 * initialized in OnAppearing. The search button expands the box with a 250 ms animation and
 * focuses its entry at the end. Going back shrinks the box and restores the title. Modal view
 * models pair a "Backwards" message subscription with a shared modal counter.
 */
using System;
using AlneTra.ViewModels.Merchants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Merchants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestaurantPage : ContentPage
    {
        private MerchantViewModel ViewModel;

        public RestaurantPage(string merchantSectorModel)
        {
            ViewModel = new MerchantViewModel(merchantSectorModel);
            // Setting the binding context before InitializeComponent lets bindings see the view
            // model as the XAML loads.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        public RestaurantPage()
        {
            ViewModel = new MerchantViewModel();
            BindingContext = ViewModel;
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // In landscape, an open search box is re-sized to the new full width.
            if (width > height && Search.IsVisible)
            {
                Search.WidthRequest = width;
            }
        }

        private void SearchButton_Clicked(object sender, EventArgs e)
        {
            Search.IsVisible = true;
            MerchantTitle.IsVisible = false;
            SearchButton.IsVisible = false;

            if (TitleView != null)
            {
                var animation = new Animation(property =>
                {
                    Search.WidthRequest = property;
                    // Opacity follows the width fraction: 150 of a 300-wide title view gives 0.5.
                    var opacity = property / TitleView.Width;
                    Search.Opacity = opacity;
                }, 0, TitleView.Width, Easing.Linear, null);
                // Runs in 16 ms steps over 250 ms; the entry is focused only once fully expanded.
                animation.Commit(Search, "Expand", 16, 250, Easing.Linear, (p, q) => SearchExpandAnimationCompleted(), null);
            }
        }

        private void BackToTitle_Clicked(object sender, EventArgs e)
        {
            SearchButton.IsVisible = true;
            if (TitleView != null)
            {
                var animation = new Animation(property =>
                {
                    Search.WidthRequest = property;
                    var opacity = property / TitleView.Width;
                    Search.Opacity = opacity;
                }, TitleView.Width, 0, Easing.Linear, null);

                // The box hides and the title returns only after the shrink ends, while the search
                // button shows at once.
                animation.Commit(Search, "Shrink", 16, 250, Easing.Linear, (p, q) => SearchBoxAnimationCompleted(), null);
            }

            SearchEntry.Text = string.Empty;
        }

        private void SearchBoxAnimationCompleted()
        {
            Search.IsVisible = false;
            MerchantTitle.IsVisible = true;
        }

        private void SearchExpandAnimationCompleted()
        {
            SearchEntry.Focus();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Tracked as "Page" plus the type name, e.g. "PageRestaurantPage".
            await Utility.TrackingManager.TrackPageAsync("Page" + this.GetType().Name);
            await ViewModel.Init();

            // The subscription and increment are undone in OnDisappearing, keeping ModalCount
            // balanced.
            if ((BindingContext as MerchantViewModel).IsModal)
            {
                MessagingCenter.Subscribe<string>(this, "Backwards", sender => MvvmHelpers.Utils.SafeFireAndForget((BindingContext as MerchantViewModel).BackButtonCommand.ExecuteAsync(this)));
                NApp.ModalCount++;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if ((BindingContext as MerchantViewModel).IsModal)
            {
                MessagingCenter.Unsubscribe<string>(this, "Backwards");
                NApp.ModalCount--;
            }
        }
    }
}
