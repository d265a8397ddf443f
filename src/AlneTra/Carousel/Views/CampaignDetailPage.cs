/*
 * Shows one campaign's details and turns phone and web links found in its description into
 * tappable labels. The campaign arrives either through the constructor or through the "id" query
 * property, which looks it up in CarouselServices.CampaignList. Each time the page appears it logs
 * a page view, rebuilds the link labels in stackLinks from the unmodified description, and puts
 * the remaining text back into the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.ViewModels;
using AlneTra.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(CampaignId), "id")]
    public partial class CampaignDetailPage : ContentPage
    {
        private CampaignDetailViewModel ViewModel { get; set; } = new();

        /// <summary>
        /// Holds the description as it was before any links were stripped. Each appearance
        /// re-parses this text instead of already-stripped text. The CampaignId setter resets it to
        /// null so that a newly chosen campaign is captured.
        /// </summary>
        private string originalDescription;

        /// <summary>
        /// Group 1 is the line text up to and including the colon and any following whitespace,
        /// because "." does not cross a newline. Group 2 is the asterisks and digits after "tel:".
        /// For example, "Call: tel:*123" gives "Call: " and "*123".
        /// </summary>
        private static Regex telRegex = new Regex("(.*:\\s*)tel:([\\*0-9]*)", RegexOptions.Compiled);
        private static Regex urlRegex = new Regex("(.*:\\s*)url:([^\\s]*)", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 is only the prefix word, without the colon, so AddLinkLabel is told to add ": "
        /// itself. Group 2 keeps the leading symbol and any spaces between the digits.
        /// </summary>
        private static Regex tempTelRegex = new Regex("(Əlaqə|Ətraflı)\\s{0,3}:\\s{0,3}(([\\*|\\+])([0-9 ]*))", RegexOptions.Compiled);
        private static Regex tempUrlRegex = new Regex("(Əlaqə|Ətraflı)\\s{0,3}:\\s{0,3}([\\w:/\\.]+)", RegexOptions.Compiled);
        public string CampaignId
        {
            set
            {
                if (value == null)
                    return;
                // FirstOrDefault gives null when no campaign matches the id, and that case is
                // skipped.
                var campaign = CarouselServices.CampaignList.Where(x => x.CampaignId.ToString() == value).FirstOrDefault();
                if (campaign == null)
                    return;
                ViewModel.Title = campaign.Name;
                ViewModel.Campaign = campaign;
                ViewModel.Description = campaign.Description;
                originalDescription = null;
                BindingContext = ViewModel;
            }
        }
        public CampaignDetailPage()
        {
            InitializeComponent();
        }
        public CampaignDetailPage(CampaignShortResult campaign)
        {
            InitializeComponent();
            ViewModel.Title = campaign.Name;
            ViewModel.Campaign = campaign;
            ViewModel.Description = campaign.Description;
            BindingContext = ViewModel;
        }
        /// <summary>
        /// Each pattern is tried once, in order, and only its first match is used. That match is
        /// removed from the text before the next pattern runs, so a "tel:" line is consumed before
        /// the looser prefix patterns can see it.
        /// </summary>
        private string CreateLinkLabels(string description)
        {
            var telMatch = telRegex.Match(description);

            if (telMatch != null && telMatch.Success)
            {
                // Replace removes every occurrence of the matched text, not only the first one.
                description = description.Replace(telMatch.Groups[0].Value, "");
                AddLinkLabel(telMatch.Groups[1].Value, telMatch.Groups[2].Value, true);
            }

            var tempTelmatch = tempTelRegex.Match(description);

            if (tempTelmatch != null && tempTelmatch.Success)
            {
                description = description.Replace(tempTelmatch.Groups[0].Value, "");
                AddLinkLabel(tempTelmatch.Groups[1].Value, tempTelmatch.Groups[2].Value, true, true);
            }

            var urlMatch = urlRegex.Match(description);

            if (urlMatch != null && urlMatch.Success)
            {
                description = description.Replace(urlMatch.Groups[0].Value, "");
                AddLinkLabel(urlMatch.Groups[1].Value, urlMatch.Groups[2].Value, false);
            }
            var tempUrlMatch = tempUrlRegex.Match(description);

            if (tempUrlMatch != null && tempUrlMatch.Success)
            {
                description = description.Replace(tempUrlMatch.Groups[0].Value, "");
                AddLinkLabel(tempUrlMatch.Groups[1].Value, tempUrlMatch.Groups[2].Value, false, true);
            }

            return description.Trim();
        }
        /// <summary>
        /// Builds a label with a plain prefix span, an optional ": " span, and a coloured span
        /// whose tap runs the phone or URL command with the raw value.
        /// </summary>
        private void AddLinkLabel(string description, string value, bool isPhone, bool addSeperator = false)
        {
            var labelText = new FormattedString();
            var descriptionSpan = new Span
            {
                Text = description,
            };
            labelText.Spans.Add(descriptionSpan);

            if (addSeperator)
            {
                labelText.Spans.Add(new Span
                {
                    Text = ": "
                });
            }

            var linkSpan = new Span
            {
                Text = value,
                TextColor = Color.FromHex("#19B4EE")
            };

            linkSpan.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = isPhone ? ViewModel.OpenPhoneCommand : ViewModel.OpenUrlCommand,
                CommandParameter = value,
            });

            labelText.Spans.Add(linkSpan);

            var link = new Label
            {
                FormattedText = labelText,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 40
            };
            this.stackLinks.Children.Add(link);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A page made with the parameterless constructor has no campaign until the query
            // property finds one.
            if (ViewModel.Campaign == null)
                return;

            Dictionary<string, string> arg = new() { { "CampaignId", ViewModel.Campaign.CampaignId.ToString() } };
            TrackingManager.TrackPage("Page" + GetType().Name, arg);

            (GetTemplateChild("TabHost") as Sharpnado.Tabs.TabHostView)?.Prepare();


            // Clearing first keeps repeated appearances from stacking duplicate labels.
            this.stackLinks.Children.Clear();
            // The original is captured only on the first appearance after a campaign is set.
            originalDescription ??= ViewModel.Description;
            ViewModel.Description = CreateLinkLabels(originalDescription);
        }
    }
}
