/*
 * Page bound to its own view model; on each appearance it sets the shared tab index to 1, prepares
 * the templated tab host when one exists, then awaits view-model initialization.
 */
using System;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrandPage : ContentPage
    {
        BrandViewModel ViewModel = new BrandViewModel();
        public BrandPage()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var tabhost = GetTemplateChild("TabHost");
            if (tabhost != null)
            {
                GlobalResources.Current.TabIndex = 1;
                (tabhost as Sharpnado.Tabs.TabHostView).Prepare();
            }
            await ViewModel.InitAsync();
        }
    }
}
