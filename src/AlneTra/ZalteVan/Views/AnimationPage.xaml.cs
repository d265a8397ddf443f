/*
 * Shows a page whose label fades in, backed by a view model holding a description and a delay. The
 * values come either from the "description" and "delay" query parameters, which mark the view
 * model non-modal, or from the second constructor, which marks it modal. Appearing sets the NApp
 * back-button flag, activates the view model and fades the label in; disappearing clears the flag
 * and deactivates it.
 */
using AlneTra.ZalteVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace AlneTra.ZalteVan.Views
{
    [QueryProperty(nameof(Description), "description")]
    [QueryProperty(nameof(Delay), "delay")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnimationPage : ContentPage
    {
        public string Description
        {
            set
            {
                // Null or empty query values leave the view model unchanged.
                if (String.IsNullOrEmpty(value)) return;
                ViewModel.IsModal = false;
                ViewModel.Description = Uri.UnescapeDataString(value);
            }
        }

        public string Delay
        {
            set
            {
                if (String.IsNullOrEmpty(value)) return;
                ViewModel.IsModal = false;
                // Text that is not an integer is dropped: "5" sets Delay to 5, while "abc" leaves
                // it as before.
                if (Int32.TryParse(Uri.UnescapeDataString(value), out int retVal))
                {
                    ViewModel.Delay = retVal;
                }
            }
        }

        AnimationPageViewModel ViewModel = new AnimationPageViewModel();
        public AnimationPage()
        {
            BindingContext = ViewModel;
            InitializeComponent();
        }

        public AnimationPage(string description, int durationSecs = 3)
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
            NApp.DisableBackButton = true;
            var tabHost = GetTemplateChild("TabHost");
            if (tabHost != null)
                (tabHost as Sharpnado.Tabs.TabHostView).Prepare();
            ViewModel.IsActive = true;
            // Resetting opacity lets the 1.5-second fade replay on every appearance.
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
