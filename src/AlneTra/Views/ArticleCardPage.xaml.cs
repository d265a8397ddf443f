/*
 * Shows a page bound to an ArticleCardViewModel. When the page appears it logs a page view, loads
 * the view model, then pushes the pending popups in order. Both those popups and taps on prize
 * items send the chosen popup page index to RunPrizeAction. For non-coupon campaigns that method
 * opens a link or a detail page. For coupon campaigns it checks registration, the gain limit and
 * quota, and asks for confirmation before requesting the prize from CarouselServices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Controls;
using AlneTra.Models;
using AlneTra.Resources;
using AlneTra.ViewModels.Catalog;
using AlneTra.ViewModels.Main;
using AlneTra.Utility;
using AlneTra.Carousel.Models;
using AlneTra.Carousel.Services;

namespace AlneTra.Views
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleCardPage : ContentPage
    {
        /// <summary>
        /// Each page instance owns its own view model, and XAML bindings and the handlers below
        /// read Popups and Campaigns from it.
        /// </summary>
        ArticleCardViewModel ViewModel = new ArticleCardViewModel();
        public ArticleCardPage()
        {
            // The binding context is set before InitializeComponent, so bindings already have
            // their source when the XAML loads.
            BindingContext = ViewModel;
            InitializeComponent();

        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        private void SearchButton_Clicked(object sender, EventArgs e)
        {

        }

        private void BackToTitle_Clicked(object sender, EventArgs e)
        {

        }
        void SearchBoxAnimationCompleted()
        {

        }
        void SearchExpandAnimationCompleted()
        {

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The tracked name is the type name with "Page" in front, for example
            // "PageArticleCardPage".
            await TrackingManager.TrackPageAsync("Page" + GetType().Name);
            // Init is awaited first so that Popups and Campaigns are filled before the loop reads
            // them.
            await ViewModel.Init();

            Device.BeginInvokeOnMainThread(async () =>
            {

                for (int i = 0; i < ViewModel.Popups.Count; i++)
                {
                    var popupData = ViewModel.Popups[i];

                    // A popup is shown when KeepShowing is set or when no preference is stored
                    // under its PopupId.
                    if (popupData.KeepShowing || !Preferences.ContainsKey(popupData.PopupId))
                    {
                        // The callback gets the index of the popup page the user accepted and
                        // passes it on with the matching campaign.
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Controls.PopupImage(popupData, popupData.KeepShowing, async idx =>
                        {
                            // Campaign is null if no campaign matches the popup's CampaignId, and
                            // such a popup has no prize action to run.
                            var campaign = ViewModel.Campaigns.FirstOrDefault(x => x.CampaignId == popupData.CampaignId);
                            if (campaign == null)
                                return;
                            await RunPrizeAction(campaign, popupData, idx);

                        }, null, popupData.AcceptText), true);
                    }
                };
            });

        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var tappedArg = e as TappedEventArgs;
            if (tappedArg == null)
                return;

            var model = tappedArg.Parameter as MobilePrizeListItem;

            if (model != null)
            {
                // The first campaign whose Prizes include the tapped item's Id is used.
                var campaign = ViewModel.Campaigns.FirstOrDefault(x => x.Prizes != null && x.Prizes.Any(y => y.Id == model.Id));

                if (campaign == null)
                    return;

                // The popup id is built from the campaign, for example CampaignId 7 gives
                // "CampaignPromotedPrize7".
                var popupId = $"CampaignPromotedPrize{campaign.CampaignId}";
                var prize = campaign.Prizes.First(x => x.Id == model.Id);
                // This writes the campaign id onto the campaign's own prize object, which the
                // PopupData constructor then reads.
                prize.CampaignId = campaign.CampaignId;
                var pages = new List<PopupDataPage>();
                // There is only one page, so the index passed to RunPrizeAction here is expected
                // to be 0.
                pages.Add(new PopupDataPage(prize.Description, prize.MediaUrl, prize.Id));

                var popupData = new PopupData(popupId, pages, PopupType.TextAndImage, prize.CampaignId, prize.Id, campaign.PopupAcceptText);

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Controls.PopupImage(popupData, true, async idx =>
                {
                    await RunPrizeAction(campaign, popupData, idx);

                }, null, popupData.AcceptText, AlneTra.Resources.AppResources.Cancel), true);
            }
        }

        /// <summary>
        /// The checks run in order: campaign type, signed-in customer, gain limit, prize id, quota,
        /// then user confirmation. The first failing check ends the method.
        /// </summary>
        public static async Task RunPrizeAction(global::Carousel.Models.CampaignShortResult campaign, PopupData popupData, int idx)
        {
            if (campaign.MobileCampaignType != global::Carousel.Models.MobileCampaignType.CouponPrize)
            {
                if (campaign.IsLink)
                {
                    await Browser.OpenAsync(campaign.LinkUrl);
                }
                else
                {
                    // DetailPage receives its campaign through this static field, so it must be
                    // assigned before the push.
                    NApp.Models.CampaignModel = campaign;
                    await Shell.Current.Navigation.PushModalAsync(new DetailPage());
                }
                return;
            }

            // A CustomerId below 1 counts as no signed-in customer, so the user is offered the
            // login route instead.
            if (CarouselServices.Fields.CustomerId < 1)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Controls.PopupConfirm("RegistrationRequiredMessage", campaign.RegistrationRequiredMessage, false, async () =>
                {
                    await Shell.Current.GoToAsync("///LoginPage");
                }, null, AlneTra.Resources.AppResources.btnRegister, AlneTra.Resources.AppResources.Cancel), true);
                return;
            }

            if (campaign.IsGainLimitReached)
            {
                await Shell.Current.DisplayAlert("", campaign.MaxGainedMessage,
                    AlneTra.Resources.AppResources.Ok);

                return;
            }

            // idx indexes popupData.Pages, so it must be within that list's range.
            var prize = popupData.Pages[idx];

            // Pages with no prize id (zero or negative) make the action do nothing.
            if (prize.PrizeId <= 0)
                return;

            var prizeDetail = campaign.Prizes.FirstOrDefault(x => x.Id == prize.PrizeId);
            if (prizeDetail == null)
                return;

            // Either limit running out blocks the prize: DailyQuota 0 with Quota 5 still shows the
            // no-quota message.
            if (prizeDetail.DailyQuota <= 0 || prizeDetail.Quota <= 0)
            {
                await Shell.Current.DisplayAlert("", campaign.NoQuotaMessage,
                    AlneTra.Resources.AppResources.Ok);

                return;
            }

            // The page's Text fills the {0} placeholder of the confirmation text, and Cancel ends
            // the method.
            if (!await Shell.Current.DisplayAlert("", string.Format(campaign.PrizeSelectConfirmationText, prize.Text),
                AlneTra.Resources.AppResources.Yes, AlneTra.Resources.AppResources.Cancel))
                return;

            var operationResult = await CarouselServices.GiveCampaignPrize(new global::Carousel.Models.GiveCampaignPrizeInput()
            {
                // The campaign id comes from popupData, which both callers build from the same
                // campaign.
                CampaignId = popupData.CampaignId,
                PrizeId = prize.PrizeId,
                CustomerId = CarouselServices.Fields.CustomerId
            });

            if (operationResult.IsSuccess)
            {
                // On success the alert has two buttons, and only the accept button navigates to
                // the settings route.
                var answer = await Shell.Current.DisplayAlert("", operationResult.Message,
                    "Cüzdanıma Git",
                    AlneTra.Resources.AppResources.Ok);

                if (answer)
                    await Shell.Current.GoToAsync("//main/settings/");
            }
            else
            {
                await Shell.Current.DisplayAlert("", operationResult.Message,
                    AlneTra.Resources.AppResources.Ok);
            }
        }
    }
}
