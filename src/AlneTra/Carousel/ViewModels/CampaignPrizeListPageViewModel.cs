/*
 * Handles taps on a campaign's prize list. When a tapped prize still has daily quota and a
 * campaign is set, the matching prize is looked up in Campaign.Prizes. A one-page popup is then
 * built with its description and image. Accepting the popup passes the campaign, popup data and
 * index to ArticleCardPage.RunPrizeAction. A separate check afterward shows the campaign's
 * no-quota message when either the daily or the total quota is used up. Both checks run on every
 * tap.
 */
using Carousel.Models;
using AlneTra.Carousel.Controls;
using AlneTra.Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Controls;
using AlneTra.Resources;
using AlneTra.Utility;
using AlneTra.ViewModels.Main;
using AlneTra.Views;
using Rg.Plugins.Popup.Services;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class CampaignPrizeListPageViewModel : BaseViewModel
    {
        ObservableCollection<MobilePrizeListItem> prizeList = new ObservableCollection<MobilePrizeListItem>();

        public CampaignPrizeListPageViewModel()
        {
            Title = AppResources.TabCampaignPage;

            ItemTappedCommand = new Command<object>(TappedCommandMethod);
        }

        public ObservableCollection<MobilePrizeListItem> PrizeList
        {
            get => prizeList;
            set
            {
                prizeList = value;
                OnPropertyChanged("PrizeList");
            }
        }

        public ICommand ItemTappedCommand { get; }

        public ObservableCollection<MobilePrizeListItem> PriorityPrizeList { get; set; }

        public CampaignShortResult Campaign { get; set; }

        async void TappedCommandMethod(object obj)
        {
            var args = (obj as Syncfusion.ListView.XForms.ItemTappedEventArgs).ItemData as MobilePrizeListItem;

            if (args != null && args.DailyQuota > 0)
            {
                if (Campaign == null)
                {
                    return;
                }

                var key = $"CampaignPromotedPrize{Campaign.CampaignId}";
                // First throws if no prize in Campaign.Prizes has the tapped item's Id. The list
                // items and the campaign's prizes must therefore come from the same campaign.
                var selectedPrize = Campaign.Prizes.First(x => x.Id == args.Id);
                List<PopupDataPage> pages = new List<PopupDataPage>();

                pages.Add(new PopupDataPage(selectedPrize.Description,
                    selectedPrize.MediaUrl, selectedPrize.Id));

                // The key includes the campaign id. For example, campaign 12 gives
                // "CampaignPromotedPrize12", so each campaign gets its own key for this popup.
                PopupData popupData = new PopupData(key, pages, PopupType.TextAndImage, Campaign.CampaignId, selectedPrize.Id, Campaign.PopupAcceptText);
                
                await PopupNavigation.Instance.PushAsync(new PopupImage(popupData, true, async (idx) =>
                {
                    await ArticleCardPage.RunPrizeAction(Campaign, popupData, idx);
                }, null, popupData.AcceptText, AppResources.Cancel));
            }

            // This check does not depend on the one above. For example, DailyQuota 2 with Quota 0
            // first pushes the popup and then also shows the no-quota alert.
            if (Campaign != null && (args.DailyQuota <= 0 || args.Quota <= 0))
            {
                await Shell.Current.DisplayAlert("", Campaign.NoQuotaMessage, AppResources.Ok);
            }
        }

        public void Init()
        {

        }
    }
}
