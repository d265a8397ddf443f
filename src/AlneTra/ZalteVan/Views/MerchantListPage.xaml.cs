/*
 * Shows a list of merchants filtered by a navigation query value and turns taps into view model
 * commands. Each query setter filters the shared service merchant list into the view model's
 * collection and then binds the page to that view model. Label taps pass their parameter to the
 * phone command. Other taps look up a merchant by numeric id and open it only when it has
 * coordinates.
 */
using ObriLix.Models;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Resources;
using Sharpnado.Tabs;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [QueryProperty(nameof(CampaignId), "campaignId")]
    [QueryProperty(nameof(BrandId), "brandId")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MerchantListPage : ContentPage
    {
        public string CampaignId
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // The query value arrives as a string, so campaign ids are compared as strings. An
                // unknown id leaves both the list and the binding context unchanged.
                var campaign = ZalteVanServices.CampaignList.Where(x => x.CampaignId.ToString() == value).FirstOrDefault();
                if (campaign == null)
                    return;
                // Keeps only the merchants whose Id appears in the campaign's merchant list, in
                // the service list's order.
                ViewModel.MerchantList = new ObservableCollection<MerchantShortResult>(ZalteVanServices.MerchantList.Where(x => campaign.MerchantList.Contains(x.Id)).ToList());

                BindingContext = ViewModel;
            }
        }

        public string BrandId
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                // For example, the value "7" keeps every merchant whose BrandId is 7. No match
                // gives an empty list, which is still bound.
                ViewModel.MerchantList = new ObservableCollection<MerchantShortResult>(ZalteVanServices.MerchantList.Where(x => x.BrandId.ToString() == value).ToList());

                BindingContext = ViewModel;
            }
        }

        MerchantListPageViewModel ViewModel = new MerchantListPageViewModel();
        public MerchantListPage()
        {
            ViewModel.Title = AppResources.TabBranchPage;
            InitializeComponent();
        }

        private void MerchantListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ViewModel.ItemTappedCommand.Execute(e.Item);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var param = (e as TappedEventArgs)?.Parameter?.ToString();
            if (!string.IsNullOrEmpty(param))
            {
                int merchantId;
                // A Label tap treats the parameter as a phone value, not a merchant id.
                if (sender is Label)
                {
                    ViewModel.OpenPhoneCommand.Execute(param);
                    return;
                }
                // Non-numeric, zero or negative parameters are ignored.
                if (int.TryParse((e as TappedEventArgs).Parameter.ToString(), out merchantId) && merchantId > 0)
                {
                    var item = ZalteVanServices.MerchantList.FirstOrDefault(x => x.Id == merchantId);

                    if (item != null && !string.IsNullOrEmpty(item.Coordinates))
                    {
                        ViewModel.ItemTappedCommand.Execute(item);
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Prepare runs only when the template contains a TabHost.
            if (GetTemplateChild("TabHost") is TabHostView tabHostView)
            {
                tabHostView.Prepare();
            }
        }
    }
}
