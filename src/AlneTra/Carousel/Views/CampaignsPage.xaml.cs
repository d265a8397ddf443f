/*
 * Shows a page of campaigns that a chip group filters by brand. Each time the page appears, it
 * resets a templated tab host to the first tab and then awaits the view model's initialisation. A
 * chip selection stores the chip group in a field and makes the list re-run FilterContacts, which
 * keeps campaigns listing the selected brand's id.
 */
using AlneTra.Carousel.ViewModels;
using AlneTra.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XForms.Buttons;
using Carousel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignsPage : ContentPage
    {
        CampaignViewModel ViewModel = new CampaignViewModel();
        SfChipGroup chips;

        public CampaignsPage()
        {
            BindingContext = ViewModel;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The tab host comes from the page's control template, so the tab reset runs only when
            // that template supplies one.
            var tabHost = this.GetTemplateChild("TabHost");
            if (tabHost != null)
            {
                GlobalResources.Current.TabIndex = 0;
                (tabHost as Sharpnado.Tabs.TabHostView).Prepare();
            }

            await ViewModel.InitAsync();
        }

        void SfChipGroup_SelectionChanged(object sender, Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs e)
        {
            // The chip group is kept in a field because the list calls FilterContacts later for
            // each item.
            chips = sender as SfChipGroup;
            if (listView != null && listView.DataSource != null)
            {
                listView.DataSource.Filter = FilterContacts;
                listView.DataSource.RefreshFilter();
            }
        }

        private bool FilterContacts(object obj)
        {
            var brand = chips.SelectedItem as BrandModel;
            var brandList = chips.ItemsSource as IList<BrandModel>;
            // Selecting the first chip in the list shows every campaign.
            if ((chips == null) || (brand == null) || (brandList == null) || (brand.Name == brandList[0].Name))
                return true;

            // Brands holds comma-separated ids; for example, "3,7" matches brand 7 but not brand
            // 37.
            if ((obj as CampaignShortResult).Brands.Split(',').Contains(brand.Id.ToString()))
                return true;

            return false;
        }
    }
}
