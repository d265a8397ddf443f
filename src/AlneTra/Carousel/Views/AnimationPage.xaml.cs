/*
 * Shows a description label that fades in, backed by an AnimationPageViewModel that holds the
 * description, delay, modal flag and active state. The page is configured either through Shell
 * query parameters, which mark it non-modal, or through the second constructor, which marks it
 * modal. On appearing it disables the back button, activates the view model and fades the label
 * in; on disappearing it reverses both.
 */
using Lottie.Forms;
using AlneTra.Carousel.ViewModels;
using AlneTra.Utility;
using AlneTra.ViewModels;
using AlneTra.Views;
using Sharpnado.Tasks;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [QueryProperty(nameof(Description), "description")]
    [QueryProperty(nameof(Delay), "delay")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnimationPage : ContentPage
    {



        //Query parameters handling
        public String Description
        {
            set
            {
                // A null or empty value is ignored, leaving the view model's description and modal
                // flag unchanged.
                if (String.IsNullOrEmpty(value))
                    return;
                ViewModel.IsModal = false;
                // Query values arrive URL-encoded, e.g. "Hello%20there" becomes "Hello there".
                ViewModel.Description = Uri.UnescapeDataString(value);
            }
        }


        public String Delay
        {
            set
            {
                if (String.IsNullOrEmpty(value))
                    return;
                ViewModel.IsModal = false;
                int t;
                // A non-numeric value such as "abc" keeps the previous Delay, although IsModal has
                // already been cleared.
                if (int.TryParse(Uri.UnescapeDataString(value), out t))
                {
                    ViewModel.Delay = t ;
                }
            }
        }

        /// <summary>
        /// Created at field initialisation, so it exists before any query setter or constructor
        /// body touches it.
        /// </summary>
        AnimationPageViewModel ViewModel = new AnimationPageViewModel();
        public AnimationPage()
        {
            BindingContext = ViewModel;
            InitializeComponent();
        }
        public AnimationPage(String description, int durationSecs = 3) 
        {
            ViewModel.IsModal = true;
            ViewModel.Description = description;
            ViewModel.Delay = durationSecs;
            BindingContext = ViewModel;
            InitializeComponent();
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await TrackingManager.TrackPageAsync("Page" + this.GetType().Name);
            NApp.DisableBackButton = true;
            var tabHost = GetTemplateChild("TabHost");
            if (tabHost != null)
            {
                (tabHost as Sharpnado.Tabs.TabHostView).Prepare();
            }

            ViewModel.IsActive = true;

            // Reset on each appearance so the 1500 ms fade replays every time.
            LabelText.Opacity = 0;

            await LabelText.FadeTo(1, 1500);

        }

        

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            NApp.DisableBackButton = false;
            ViewModel.IsActive = false;
        }


    }
}
