namespace AlneTra.ZalteVan.Views {
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using ObriLix.Models;
    using AlneTra.ZalteVan.Services;
    using AlneTra.ZalteVan.ViewModels;
    using AlneTra.Utility;
    using Sharpnado.Tabs;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(CampaignId), "id")]
    public partial class CampaignDetailPage : ContentPage {
        
        public string CampaignId
        {
            set
            {
                if (value == null)
                    return;

                var _campaign = ZalteVanServices
                            .CampaignList
                            .Where(x => x.CampaignId.ToString() == value)
                            .FirstOrDefault();
                if (_campaign == null)
                    return;

                ViewModel.Title = _campaign.Name;
                ViewModel.Campaign = _campaign;
                ViewModel.Description = _campaign.Description;
                originalDescription = null;
                BindingContext = ViewModel;
            }
        }
        private CampaignDetailViewModel ViewModel = new CampaignDetailViewModel();
        private string originalDescription;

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

        static Regex telRegex = new Regex(@"(.*:\s*)tel:([\*0-9]*)", RegexOptions.Compiled);
        static Regex urlRegex = new Regex(@"(.*:\s*)url:([^\s]*)", RegexOptions.Compiled);
        static Regex tempTelRegex = new Regex(@"(Əlaqə|Ətraflı)\s{0,3}:\s{0,3}(([\*|\+])([0-9 ]*))", RegexOptions.Compiled);
        static Regex tempUrlRegex = new Regex(@"(Əlaqə|Ətraflı)\s{0,3}:\s{0,3}([\w:/\.]+)", RegexOptions.Compiled);

        private string CreateLinkLabels(string description)
        {
            var match = telRegex.Match(description);

            if (match != null && match.Success)
            {
                description = description.Replace(match.Groups[0].Value, "");

                AddLinkLabel(match.Groups[1].Value, match.Groups[2].Value, true);
            }

            var temptelMatch = tempTelRegex.Match(description);

            if (temptelMatch != null && temptelMatch.Success)
            {
                description = description.Replace(temptelMatch.Groups[0].Value, "");

                AddLinkLabel(temptelMatch.Groups[1].Value, temptelMatch.Groups[2].Value, true, true);
            }

            var urlMatch = urlRegex.Match(description);

            if (urlMatch != null && urlMatch.Success)
            {
                description = description.Replace(urlMatch.Groups[0].Value, "");

                AddLinkLabel(urlMatch.Groups[1].Value, urlMatch.Groups[2].Value, false);
            }

            var temputlMatch = tempUrlRegex.Match(description);

            if (temputlMatch != null && temputlMatch.Success)
            {
                description = description.Replace(temputlMatch.Groups[0].Value, "");

                AddLinkLabel(temputlMatch.Groups[1].Value, temputlMatch.Groups[2].Value, false, true);
            }

            return description.Trim();
        }

        private void AddLinkLabel(string description, string value, bool isPhone, bool addSeperator = false)
        {
            var formattedstring = new FormattedString();

            var span1 = new Span()
            {
                Text = description
            };

            formattedstring.Spans.Add(span1);

            if (addSeperator)
            {
                formattedstring.Spans.Add(new Span()
                {
                    Text = ": "
                });
            }

            var span2 = new Span() 
            {
                Text = value,
                TextColor = Color.FromHex("#19B4EE")
            };
            span2.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = isPhone ? ViewModel.OpenPhoneCommand : ViewModel.OpenUrlCommand,
                CommandParameter = value
            });

            formattedstring.Spans.Add(span2);

            var label = new Label()
            {
                FormattedText = formattedstring,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 40
            };

            stackLinks.Children.Add(label);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (ViewModel.Campaign == null)
                return;

            var tabView = this.GetTemplateChild("TabHost");
            if (tabView != null)
                (tabView as TabHostView).Prepare();

            stackLinks.Children.Clear();

            if (originalDescription == null)
                originalDescription = ViewModel.Description;

            ViewModel.Description = CreateLinkLabels(originalDescription);

            var dic = new Dictionary<string, string>();
            dic["CampaignId"] = ViewModel.Campaign.CampaignId.ToString();
            dic["UserId"] = ZalteVanServices.Fields.CustomerId.ToString();
            dic["DeviceId"] = NApp.Device.UUID;

            await TrackingManager.TrackPageAsync("ZalteVanCampaignDetail", dic);
        }
    }
}
