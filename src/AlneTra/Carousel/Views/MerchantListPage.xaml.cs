/*
 * Fills a merchant list page from data already held in CarouselServices, chosen by either a
 * campaign id or a brand id passed as Shell query parameters. Each setter builds a fresh filtered
 * collection on the shared view model and only then binds the page to it. Taps are routed to
 * view-model commands: a list item opens that merchant, a tapped Label opens a phone number, and
 * other tapped views look up a merchant by id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.ViewModels;
using Sharpnado.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(CampaignId), "campaignId")]
    [QueryProperty(nameof(BrandId), "brandId")]
    public partial class MerchantListPage : ContentPage
    {
        public string CampaignId
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                // Ids are matched as text, so a value of "7" selects the campaign whose id is 7;
                // an unknown id leaves the current list unchanged.
                var campaign = CarouselServices.CampaignList.Where(x => x.CampaignId.ToString() == value).FirstOrDefault();
                if (campaign == null)
                    return;
                // Keeps only the merchants whose Id appears in the campaign's own merchant id
                // list.
                ViewModel.MerchantList = new ObservableCollection<MerchantShortResult>(CarouselServices.MerchantList.Where(x => campaign.MerchantList.Contains(x.Id)).ToList());
                // The page is bound to the view model only here and in the BrandId setter, after
                // the list is filled.
                this.BindingContext = ViewModel;
            }
        }

        public string BrandId
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                ViewModel.MerchantList = new ObservableCollection<MerchantShortResult>(CarouselServices.MerchantList.Where(x => x.BrandId.ToString() == value).ToList());
                this.BindingContext = ViewModel;
            }
        }

        MerchantListPageViewModel ViewModel = new MerchantListPageViewModel();

        public MerchantListPage()
        {
            ViewModel.Title = AlneTra.Resources.AppResources.TabBranchPage;
            InitializeComponent();
        }

        void MerchantListView_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            ViewModel.ItemTappedCommand.Execute(e.Item);
        }


        void TapGestureRecognizer_Tapped(Object sender, System.EventArgs e)
        {
            // The tap parameter carries a phone number for Labels or a merchant id for other
            // views.
            var command = (e as TappedEventArgs)?.Parameter?.ToString();
            if (string.IsNullOrEmpty(command))
                return;

            if(sender is Label){
                ViewModel.OpenPhoneCommand.Execute(command);
             }
            else
            {
                // A parameter such as "42" opens merchant 42 only if the id is positive, the
                // merchant exists and it has non-empty Coordinates.
                if (int.TryParse((e as TappedEventArgs).Parameter.ToString(), out int merchantId))
                {
                    if (merchantId > 0)
                    {
                        var result = CarouselServices.MerchantList.Where(x => x.Id == merchantId)?.FirstOrDefault();
                        if (result != null && !string.IsNullOrEmpty(result.Coordinates))
                        {
                            ViewModel.ItemTappedCommand.Execute(result);
                        }
                    }
                }
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetTemplateChild returns null when the template has no part named TabHost, so
            // preparation is skipped.
            var tab = GetTemplateChild("TabHost");
            if (tab != null)
            {
                Extensions.Prepare(tab as TabHostView);
            }
        }
    }
}
