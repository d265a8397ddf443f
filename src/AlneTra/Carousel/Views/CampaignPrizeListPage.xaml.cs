/*
 * Shows the prizes of the campaign named by the "campaignId" navigation query, at first only the
 * banner prizes and then all of them after a button tap. The CampaignId setter looks the campaign
 * up in the shared campaign list, fills both prize lists and binds the view model. OnAppearing
 * always goes back to the banner-only list. Taps on labels run the phone command, and other tap
 * targets open the merchant whose id they carry.
 */
using AlneTra.Carousel.ViewModels;
using AlneTra.Carousel.Services;
using AlneTra.Utility;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [QueryProperty(nameof(CampaignId), "campaignId")]
    [QueryProperty("BrandId", "brandId")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignPrizeListPage : ContentPage
    {
        CampaignPrizeListPageViewModel ViewModel = new CampaignPrizeListPageViewModel();

        public string CampaignId
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Matches by string form of the id; if no campaign matches, the lists are
                    // left empty.
                    ViewModel.Campaign = CarouselServices.CampaignList.Where(x => x.CampaignId.ToString() == value).FirstOrDefault();
                    if (ViewModel.Campaign == null)
                        return;
                    // Prizes are sorted by priority, highest first, and ties go to the larger Id;
                    // priorities 2, 5, 5 with ids 3, 1, 4 give the order 5/4, 5/1, 2/3.
                    ViewModel.PriorityPrizeList = new System.Collections.ObjectModel.ObservableCollection<Models.MobilePrizeListItem>(ViewModel.Campaign.Prizes.Where(x => x.IsShowOnBanner).OrderByDescending(x => x.Priority).ThenByDescending(x => x.Id).ToList());
                    ViewModel.PrizeList = new System.Collections.ObjectModel.ObservableCollection<Models.MobilePrizeListItem>(ViewModel.Campaign.Prizes.OrderByDescending(x => x.Priority).ThenByDescending(x => x.Id).ToList());

                    // The binding context is set only when a campaign is found, so an unknown id
                    // leaves the page unbound.
                    this.BindingContext = ViewModel;
                }
            }
        }

        public CampaignPrizeListPage()
        {
            ViewModel.Title = AlneTra.Resources.AppResources.TabCampaignPage;

            InitializeComponent();
        }

        private void MerchantListView_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            ViewModel.ItemTappedCommand.Execute(e.Item);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var parameter = (e as TappedEventArgs)?.Parameter?.ToString();
            if (!string.IsNullOrEmpty(parameter))
            {
                // A Label's parameter is a phone number; any other sender's parameter is a
                // merchant id.
                if (sender is Label)
                {
                    ViewModel.OpenPhoneCommand.Execute(parameter);
                }
                else
                {
                    // Only a positive numeric id whose merchant exists and has coordinates does
                    // anything; any other tap is ignored.
                    if (int.TryParse((((e as Xamarin.Forms.TappedEventArgs).Parameter).ToString()), out int merchantId) && merchantId > 0)
                    {
                        var merchant = CarouselServices.MerchantList.FirstOrDefault(x => x.Id == merchantId);
                        if (merchant != null && !string.IsNullOrEmpty(merchant.Coordinates))
                            ViewModel.ItemTappedCommand.Execute(merchant);
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            TrackingManager.TrackPage("Page" + this.GetType().Name, null);

            ViewModel.Init();
            // Each appearance brings back the promoted header and the banner list, undoing an
            // earlier Show All.
            spPromoted.IsVisible = lbPromoted.IsVisible = true;

            btShowAll.IsVisible = true;
            listView.ItemsSource = ViewModel.PriorityPrizeList;


            var tabHostView = GetTemplateChild("TabHost");
            if (tabHostView != null)
                (tabHostView as Sharpnado.Tabs.TabHostView).Prepare();
        }

        private async void btShowAll_Clicked(object sender, EventArgs e)
        {
            // The grid dims over 400 ms while the list is swapped, then fades back in.
            await MainGrid.FadeTo(0.4, 400, Easing.CubicInOut);

            spPromoted.IsVisible = lbPromoted.IsVisible = false;

            btShowAll.IsVisible = false;
            listView.ItemsSource = ViewModel.PrizeList;

            await MainGrid.FadeTo(1, 400, Easing.CubicInOut);
        }
    }
}
