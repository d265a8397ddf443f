/*
 * Page code-behind that loads a CampaignViewModel whenever the page appears and filters a campaign
 * list by the brand picked in a chip group. Each chip selection saves the group, installs
 * FilterContacts as the list filter and refreshes it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.ZalteVan.ViewModels;
using ObriLix.Models;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.Buttons.XForms;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignsPage : ContentPage
    {
        CampaignViewModel ViewModel { get; set; } = new CampaignViewModel();

        SfChipGroup chips;

        public CampaignsPage ()
        {
            BindingContext = ViewModel;

            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            //TabHostView
            var t = this.GetTemplateChild("TabHost");
            if (t != null)
            {
                // Resets the shared tab index to 0 before preparing the tab host.
                GlobalResources.Current.TabIndex = 0;
                (t as Sharpnado.Tabs.TabHostView).Prepare();
            }

            await ViewModel.InitAsync();
        }

        private void SfChipGroup_SelectionChanged(object sender, Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs e)
        {
            // Saved for FilterContacts, which reads the current selection from it for each item.
            chips = sender as SfChipGroup;
            if (listView != null && listView.DataSource != null)
            {
                listView.DataSource.Filter = new Predicate<object>(FilterContacts);
                listView.DataSource.RefreshFilter();
            }
        }

        private bool FilterContacts(object obj)
        {
            var b = chips.SelectedItem as BrandModel;
            var items = (chips.ItemsSource as IList<BrandModel>);
            // The first chip acts as a show-all option: selecting it, or nothing, lets every
            // campaign through.
            if (chips == null || b == null || items == null || b.Name == items[0].Name)
                return true;

            // Brands holds comma-separated ids: "3,7" passes when the selected Id is 7 and fails
            // when it is 4.
            if ((obj as CampaignShortResult).Brands.Split(new char[] { ',' }).Contains(b.Id.ToString()))
                return true;
            return false;
        }
    }
}
