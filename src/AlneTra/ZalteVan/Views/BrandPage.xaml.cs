/*
 * Shows a page bound to a BrandViewModel; each time it appears, it prepares the templated
 * "TabHost" tab view if one exists, then awaits the view model's initialization.
 */
using AlneTra.ZalteVan.ViewModels;
using Sharpnado.Tabs;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrandPage : ContentPage
    {
        BrandViewModel ViewModel = new BrandViewModel();

        public BrandPage()
        {
            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against this view model when they are created.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var header = GetTemplateChild("TabHost");
            // GetTemplateChild returns null when the template has no "TabHost" part, so both the
            // tab index and the preparation are skipped.
            if (header != null)
            {
                GlobalResources.Current.TabIndex = 1;
                Extensions.Prepare(header as TabHostView);
            }

            await ViewModel.InitAsync();
        }
    }
}
