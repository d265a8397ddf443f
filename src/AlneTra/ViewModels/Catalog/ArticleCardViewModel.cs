/*
 * Loads campaign data from CarouselServices and turns it into the collections, popup queue and
 * promoted-prize list a catalog page binds to. Init drives the loading. Each result is either a
 * plain campaign or a banner campaign. It queues text-and-image popups, using stored Preferences
 * keys to avoid repeats, and may raise the app-wide rate-now flag. The tap, favourite, bookmark
 * and share commands act on a single bound item: they open the detail page, flip flags on the item
 * itself, or share a link.
 */
using System;
using System.Linq;
using MvvmHelpers;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using Xamarin.Forms.Internals;
using AlneTra.Utility;
using AlneTra.Models;
using AlneTra.Views;
using AlneTra.ViewModels.Login;
using Carousel.Models;
using AlneTra.Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.Views;
using AlneTra.ViewModels.Main;
using Syncfusion.ListView.XForms;
using AlneTra.Resources;
using AlneTra.Views.StaticDocs;

namespace AlneTra.ViewModels.Catalog
{
    /// <summary>
    /// Preserve(AllMembers) keeps the Xamarin linker from stripping members that are reached only
    /// through bindings.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ArticleCardViewModel : NebulaBaseViewModel
    {

        #region Methods
        #endregion

        #region Viewmodel

        /// <summary>
        /// Init fills this with the campaigns that are not shown on the banner, replacing the whole
        /// collection each time.
        /// </summary>
        ObservableCollection<CampaignShortResult> campaigns = new ObservableCollection<CampaignShortResult>();
        public ObservableCollection<CampaignShortResult> Campaigns
        {
            get { return campaigns; }
            set
            {
                campaigns = value;
                OnPropertyChanged("Campaigns");
            }
        }

        /// <summary>
        /// Init clears and refills this same instance rather than replacing it, so the page's
        /// existing binding sees the new popups.
        /// </summary>
        ObservableCollection<AlneTra.ViewModels.Main.PopupData> popups = new ObservableCollection<Main.PopupData>();
        public ObservableCollection<AlneTra.ViewModels.Main.PopupData> Popups
        {
            get { return popups; }
            set
            {
                popups = value;
                OnPropertyChanged("Popups");
            }
        }



        ObservableCollection<CampaignShortResult> promotedCampaigns = new ObservableCollection<CampaignShortResult>();
        public ObservableCollection<CampaignShortResult> PromotedCampaigns
        {
            get { return promotedCampaigns; }
            set
            {
                promotedCampaigns = value;
                OnPropertyChanged("PromotedCampaigns");
            }
        }

        ObservableCollection<AlneTra.Carousel.Models.MobilePrizeListItem> promotedPrizes = new ObservableCollection<AlneTra.Carousel.Models.MobilePrizeListItem>();
        public ObservableCollection<AlneTra.Carousel.Models.MobilePrizeListItem> PromotedPrizes
        {
            get { return promotedPrizes; }
            set
            {
                promotedPrizes = value;
                OnPropertyChanged("PromotedPrizes");
            }
        }

        /// <summary>
        /// Init recomputes this after every successful load, from whether any campaign has a prize
        /// flagged for the banner.
        /// </summary>
        bool isHasPromoted;
        public bool IsHasPromoted
        {
            get
            {
                return isHasPromoted;
            }
            set
            {
                isHasPromoted = value;
                OnPropertyChanged("IsHasPromoted");
            }
        }

        public IAsyncCommand<object> ItemTappedCommand { get; set; }
        public IAsyncCommand<object> BookmarkCommand { get; set; }
        public IAsyncCommand<object> AddFavouriteCommand { get; set; }
        public IAsyncCommand<object> ShareCommand { get; set; }


        /// <summary>
        /// The collections are recreated here through their setters, so change notifications fire
        /// before Init runs.
        /// </summary>
        public ArticleCardViewModel()
        {
            BookmarkCommand = new AsyncCommand<object>(BookmarkButtonClicked);
            AddFavouriteCommand = new AsyncCommand<object>(FavouriteButtonClicked);
            ShareCommand = new AsyncCommand<object>(ShareButtonClicked);
            ItemTappedCommand = new AsyncCommand<object>(ItemTapped);
            Campaigns = new ObservableCollection<CampaignShortResult>();
            PromotedCampaigns = new ObservableCollection<CampaignShortResult>();
        }



        /// <summary>
        /// Expected to run each time the page loads; it takes no arguments and reports failures
        /// itself instead of throwing.
        /// </summary>
        public async Task Init()
        {
            try
            {
                var result = await CarouselServices.GetCampaigns();

                // On a null or empty result only an alert is shown, and every collection keeps its
                // previous contents.
                if (result != null && result.Count > 0)
                {
                    // Each result goes to exactly one of these two lists, depending on
                    // IsShowOnBanner.
                    Campaigns = new ObservableCollection<CampaignShortResult>(result.Where(x => !x.IsShowOnBanner).ToList());
                    PromotedCampaigns = new ObservableCollection<CampaignShortResult>(result.Where(x => x.IsShowOnBanner).ToList());

                    this.Popups.Clear();

                    // Campaign popup
                    result.Where(x => x.IsShowPopup).ToList().ForEach(x =>
                    {
                        // The same key is used for the popup's identity and for the Preferences
                        // check below, e.g. campaign 7 gives "Campaign7".
                        var campaignKey = $"Campaign{x.CampaignId}";

                        // Campaigns that do not keep showing are skipped once their key exists in
                        // Preferences; campaigns that keep showing are queued on every load.
                        if (!x.IsKeepShowingPopup && Preferences.ContainsKey(campaignKey))
                            return;

                        //not showed before
                        var popUpDataPages = new List<PopupDataPage>()
                        {
                            new PopupDataPage(x.Subtitle, x.PopupImageUrl, 0)
                        };

                        // A campaign popup always has a single page, built from the campaign's
                        // subtitle and popup image.
                        Popups.Add(new AlneTra.ViewModels.Main.PopupData(campaignKey, popUpDataPages,
                            PopupType.TextAndImage, x.CampaignId, 0, x.PopupAcceptText, x.IsKeepShowingPopup));
                    });

                    // Rate Now Request
                    if (!NApp.IsRateGiven)
                    {
                        // Only the first campaign that has prizes and has reached its gain limit
                        // is considered.
                        CampaignShortResult reachedCampaign = result.FirstOrDefault(x => x.Prizes.Count > 0 && x.IsGainLimitReached);

                        // The RateNow{id} preference is written before the flag is raised, so each
                        // campaign can trigger the rate request at most once.
                        if (reachedCampaign is object && !Preferences.Get($"RateNow{reachedCampaign.CampaignId}", false))
                        {
                            Preferences.Set($"RateNow{reachedCampaign.CampaignId}", true);
                            NApp.ShowRateNow = true;
                        }
                    }

                    // Campaign prizes Popup
                    result.Where(x => x.IsShowPopupForPrizes && x.Prizes.Count > 0 && !x.IsGainLimitReached)
                                .Select(x => (CampaignId: x.CampaignId, PopupAcceptText: x.PopupAcceptText, Model: x.Prizes)).ToList().ForEach(prizeList =>
                                {
                                    // Unlike campaign popups, these are not checked against
                                    // Preferences, so they are queued again on every load.
                                    var campaignKey = $"CampaignPromotedPrize{prizeList.CampaignId}";

                                    // Only banner prizes become pages; a campaign with 3 prizes of
                                    // which 2 are flagged gives a 2-page popup, and one with none
                                    // flagged gives no popup.
                                    var prizes = prizeList.Model.Where(x => x.IsShowOnBanner).ToList();
                                    List<PopupDataPage> pages = new List<PopupDataPage>();
                                    prizes.ForEach(p => { pages.Add(new PopupDataPage(p.Description, p.MediaUrl, p.Id)); });

                                    if (pages.Count > 0)
                                        this.Popups.Add(new AlneTra.ViewModels.Main.PopupData(campaignKey, pages, PopupType.TextAndImage, prizeList.CampaignId, 0, prizeList.PopupAcceptText, true));
                                });


                    // For Promoted Campaign.
                    PromotedPrizes.Clear();
                    // The outer Any filter drops campaigns without banner prizes; the inner filter
                    // then takes every flagged prize from each remaining campaign, in result
                    // order.
                    result.Where(x => x.Prizes.Count > 0 && x.Prizes.Any(y => y.IsShowOnBanner))
                        .Select(x => (CampaignId: x.CampaignId, Model: x.Prizes)).ToList().ForEach(prizeList =>
                        {
                            var prizes = prizeList.Model.Where(x => x.IsShowOnBanner).ToList();
                            prizes.ForEach(p => { this.PromotedPrizes.Add(p); });                            
                        });

                    // Set after the list is rebuilt, so it matches the list's final contents.
                    this.IsHasPromoted = PromotedPrizes.Count > 0 ;

                }
                else
                {
                    // The three resource strings are the alert title, message and button text.
                    await Shell.Current.DisplayAlert(AppResources.warningInfo, AppResources.warningNoCampaign, AppResources.warningAccept);
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to ExceptionManager along with a task label, and nothing is
                // rethrown to the caller.
                await ExceptionManager.HandleExceptionAsync(ex, new Dictionary<string, string>
                {
                    { "Task","Campaign OnAppearing  API Connection" }
                }, "");
            }
        }


        /// <summary>
        /// The parameter is expected to be Syncfusion's ItemTappedEventArgs; the tapped campaign is
        /// handed to DetailPage through the shared NApp.Models.CampaignModel.
        /// </summary>
        private async Task ItemTapped(object obj)
        {
            // Cleared first, so any other argument type leaves no stale campaign behind.
            NApp.Models.CampaignModel = null;
            Syncfusion.ListView.XForms.ItemTappedEventArgs item = obj as Syncfusion.ListView.XForms.ItemTappedEventArgs;
            if (item is object)
            {
                NApp.Models.CampaignModel = item.ItemData as CampaignShortResult;
                // The Shell busy indicator stays on while the modal push is awaited.
                Shell.Current.IsBusy = true;
                await Shell.Current.Navigation.PushModalAsync(new DetailPage());
                Shell.Current.IsBusy = false;
            }
        }



        /// <summary>
        /// Flips IsFavourite on the bound campaign itself; arguments that are not a
        /// CampaignShortResult are ignored.
        /// </summary>
        async Task FavouriteButtonClicked(object obj)
        {
            var article = obj as CampaignShortResult;
            if (article is object)
            {
                article.IsFavourite = !article.IsFavourite;
                OnPropertyChanged("FavouriteButtonClicked");
            }

            // Awaiting a completed task lets this synchronous toggle satisfy the async command
            // signature.
            await Task.FromResult(0);
        }

        /// <summary>
        /// Toggles IsBookmarked in place; no service call is made, so the change exists only in the
        /// loaded object.
        /// </summary>
        public async Task BookmarkButtonClicked(object obj)
        {
            var article = obj as CampaignShortResult;
            if (article is object)
            {
                article.IsBookmarked = !article.IsBookmarked;
            }

            await Task.FromResult(0);
        }


        async Task ShareButtonClicked(object obj)
        {
            // This command expects a Models.Article, not a CampaignShortResult; any other argument
            // shares nothing.
            var article = obj as Models.Article;
            if (article is object)
            {
                // The link is ShareLinkBase followed directly by the Id, so any separator has to
                // be part of the configured base.
                var request = new ShareTextRequest
                {
                    Uri = NApp.Configuration.ShareLinkBase + article.Id.ToString(),
                    Title = "Share Web Link"
                };
                await Share.RequestAsync(request);
            }

        }
        #endregion
    }

}
