/*
 * Presents one campaign on a detail page. The constructor copies the campaign held in the shared
 * NApp.Models.CampaignModel into bindable properties and wires each command to a handler. The
 * handlers all work on that captured campaign object: they share its text through the platform
 * share sheet, open its link, request its prize from CarouselServices, or load pedometer
 * statistics and write them back onto the campaign before navigating with Shell. RotatorModel
 * wraps one image URL for each entry of ImageCollection. NApp.Models.CampaignModel must hold the
 * campaign before the view model is constructed, because the campaign is read only once, in the
 * constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.CommunityToolkit.UI.Views;
using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Models;
using AlneTra.Controls;
using Rg.Plugins.Popup.Services;
using AlneTra.Services;
using Newtonsoft.Json;
using AlneTra.Resources;
using Acr.UserDialogs;

namespace AlneTra.ViewModels.Detail
{
    [Preserve(AllMembers = true)]
    public class DetailPageViewModel : NebulaBaseViewModel
    {
        /// <summary>
        /// Captured once in the constructor; every handler reads this same object, and
        /// PedometerSelected also writes to it.
        /// </summary>
        CampaignShortResult campaign;

        public DetailPageViewModel()
        {
            campaign = NApp.Models.CampaignModel;
            // Makes one RotatorModel per campaign image and keeps the campaign's image order;
            // Images must not be null here.
            ImageCollection = new ObservableCollection<RotatorModel>(campaign.Images.Select(x => new RotatorModel(x.MediaUrl)));

            Title = campaign.Name;
            ReferenceCode = campaign.ReferenceCode;
            TargetCount = campaign.TargetCount;
            ReferenceCount = campaign.ReferenceCount;
            ActionButtonText = campaign.PopupAcceptText;
            // LinkUrl stays null unless the campaign is a link and its URL has visible characters.
            if (campaign.IsLink && !string.IsNullOrWhiteSpace(campaign.LinkUrl))
            {
                LinkUrl = campaign.LinkUrl;
            }

            // Expandable campaigns split the first line off as a heading. For "Terms\nLine A\nLine
            // B" the header is "Terms" and Description becomes "Line A\nLine B", trimmed of
            // surrounding whitespace. Text without a newline gets a fixed header and keeps its
            // whole text. Description must be non-null here.
            if (campaign.IsExpand)
            {
                var desc = campaign.Description.Split('\n');
                if (desc.Length > 1)
                {
                    DescriptionHeader = campaign.Description.Split('\n')[0];
                    Description = string.Join("\n", desc.Skip(1)).Trim();
                }
                else
                {
                    DescriptionHeader = "Kampanya Koşulları";
                    Description = campaign.Description;
                }
            }
            else
                Description = campaign.Description;
            Name = campaign.Name;
            Subtitle = campaign.Subtitle;
            DateRangeString = campaign.DateRangeString;
            AddFavouriteCommand = new Command(AddFavouriteClicked);
            ShareCommand = new Command(ShareClicked);
            ChoosePrizeCommand = new Command(ChoosePrizeClicked);
            BackButtonCommand = new Command(BackButtonClicked);
            PedometerCommand = new Command(PedometerSelected);

            ExpandedCommand = new Command(OnExpanded);
            OpenLinkCommand = new Command(OpenLinkClicked);
            ReferralCommand = new Command(ReferralClicked);
            GivePrizeCommand = new Command(GivePrizeClicked);
        }
        private ObservableCollection<RotatorModel> imageCollection;
        public ObservableCollection<RotatorModel> ImageCollection { get { return imageCollection; } set { imageCollection = value; } }

        private bool isFavourite;
        public bool IsFavourite { get { return isFavourite; } set { isFavourite = value; OnPropertyChanged(nameof(IsFavourite)); } }

        private string name;
        public string Name { get { return name; } set { name = value; OnPropertyChanged(nameof(Name)); } }

        private string referenceCode;
        public string ReferenceCode { get { return referenceCode; } set { referenceCode = value; OnPropertyChanged(nameof(ReferenceCode)); } }

        public int TargetCount { get; }
        public int ReferenceCount { get; }

        private string description;
        public string Description { get { return description; } set { description = value; OnPropertyChanged(nameof(Description)); } }

        private string descriptionHeader;
        public string DescriptionHeader { get { return descriptionHeader; } set { descriptionHeader = value; OnPropertyChanged(nameof(DescriptionHeader)); } }

        private string dateRangeString;
        public string DateRangeString { get { return dateRangeString; } set { dateRangeString = value; OnPropertyChanged(nameof(DateRangeString)); } }

        private string linkUrl;
        public string LinkUrl { get { return linkUrl; } set { linkUrl = value; OnPropertyChanged(nameof(LinkUrl)); } }

        private string actionButtonText;
        public string ActionButtonText { get { return actionButtonText; } set { actionButtonText = value; OnPropertyChanged(nameof(ActionButtonText)); } }

        private string choosePrizeText;
        public string ChoosePrizeText { get { return choosePrizeText; } set { choosePrizeText = value; OnPropertyChanged(nameof(ChoosePrizeText)); } }
        /// <summary>
        /// Tracks which message OnExpanded sends next; it starts false, so the first call sends
        /// Expand.
        /// </summary>
        bool IsExpanded = false;

        public Command AddFavouriteCommand { get; set; }
        public Command PedometerCommand { get; set; }
        public Command ShareCommand { get; set; }
        public Command OpenLinkCommand { get; set; }
        public Command ChoosePrizeCommand { get; set; }
        public Command GivePrizeCommand { get; set; }
        public Command ExpandedCommand { get; set; }
        public Command ReferralCommand { get; set; }

        /// <summary>
        /// Toggles the favourite flag only when the command parameter is a DetailPageViewModel; any
        /// other parameter, including null, does nothing.
        /// </summary>
        void AddFavouriteClicked(object obj)
        {
            var model = obj as DetailPageViewModel;
            if (model != null)
                model.IsFavourite = !model.IsFavourite;
        }
        /// <summary>
        /// Referral campaigns share the invitation text instead, so the share button and the
        /// referral button produce the same result for them.
        /// </summary>
        void ShareClicked(object obj)
        {
            if (campaign.MobileCampaignType == MobileCampaignType.Referral)
            {
                ReferralClicked(obj);
                return;
            }
            ShareTextRequest request = new ShareTextRequest
            {
                Title = Title,
                Text = campaign.ShareText
            };
            Share.RequestAsync(request);

        }
        /// <summary>
        /// Replaces every INVITATION_CODE placeholder in the share text with this campaign's
        /// reference code before opening the share sheet; ShareText must be non-null.
        /// </summary>
        void ReferralClicked(object obj)
        {
            ShareTextRequest request = new ShareTextRequest
            {
                Title = Title,
                Text = campaign.ShareText.Replace("INVITATION_CODE", ReferenceCode)
            };
            Share.RequestAsync(request);
        }

        async void OpenLinkClicked(object obj)
        {
            await Browser.OpenAsync(LinkUrl);
        }
        /// <summary>
        /// Sends the message for the current state before flipping it, so successive calls
        /// alternate Expand, Collapse, Expand; subscribers receive it with this view model as
        /// sender.
        /// </summary>
        void OnExpanded(object obj)
        {
            MessagingCenter.Send(this, IsExpanded ? "Collapse" : "Expand");
            IsExpanded = !IsExpanded;
        }
        async void ChoosePrizeClicked(object attachedObject)
        {
            await Shell.Current.GoToAsync($"CampaignPrizeListPage?campaignId={campaign.CampaignId}");
        }
        /// <summary>
        /// Asks the server to give the campaign's prize to the current customer with PrizeId 0. On
        /// success the alert offers a second button, and choosing it navigates to the absolute
        /// route //main/settings/. On failure only the server message is shown.
        /// </summary>
        async void GivePrizeClicked(object attachedObject)
        {
            var result = await CarouselServices.GiveCampaignPrize(new GiveCampaignPrizeInput()
            {
                CampaignId = campaign.CampaignId,
                PrizeId = 0,
                CustomerId = CarouselServices.Fields.CustomerId,
            });
            if (result.IsSuccess)
            {
                if (await Shell.Current.DisplayAlert("", result.Message, "Cüzdanıma Git", AppResources.Ok))
                {
                    await Shell.Current.GoToAsync("//main/settings/");
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("", result.Message, AppResources.Ok);
            }
        }
        /// <summary>
        /// A CustomerId below 1 counts as not signed in. A popup offers registration and, if
        /// accepted, navigates to the login route, and no stats are requested.
        /// </summary>
        async void PedometerSelected(object attachedObject)
        {
            if (CarouselServices.Fields.CustomerId < 1)
            {
                await PopupNavigation.Instance.PushAsync(new PopupConfirm("RegistrationRequiredMessage", campaign.RegistrationRequiredMessage, false, async () =>
                {
                    await Shell.Current.GoToAsync("///LoginPage");
                }, null, AppResources.btnRegister, AppResources.Cancel));
                return;
            }
            UserDialogs.Instance.ShowLoading(AppResources.LoadingMessage, MaskType.Gradient);
            var pedometerStats = await CarouselServices.GetPedometerStats(new GetPedometerStatsCriteria()
            {
                CampaignId = campaign.CampaignId,
            });
            // The overlay is hidden before the result is checked, so it closes on both the failure
            // path and the success path.
            UserDialogs.Instance.HideLoading();
            if (!pedometerStats.IsSuccess)
            {
                await Shell.Current.DisplayAlert("", pedometerStats.Message, AppResources.Ok);
                return;
            }
            // The stats are stored on the shared campaign object rather than passed in the route,
            // which carries only the campaign id.
            campaign.PedometerStats = pedometerStats.Result;
            await Shell.Current.GoToAsync($"PedometerPage?campaignId={campaign.CampaignId}");
        }
        private void BackButtonClicked(object obj)
        {
            NApp.GoBack();

        }
    }
    /// <summary>
    /// Holds one image URL for an entry of ImageCollection; the value is kept as given, without
    /// checks.
    /// </summary>
    public class RotatorModel
    {
        string _image;
        public RotatorModel(string imageString)
        {
            Image = imageString;
        }
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }
    }
}
