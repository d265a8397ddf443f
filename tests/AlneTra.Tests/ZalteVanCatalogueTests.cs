/*
 * Checks the catalogue side of ZalteVan, mostly as a guest who tapped Skip: the campaigns, brands
 * and their branches, support, notifications and About, as seeded on the loyalty server. List
 * items are opened with "tap listView#n", counted from 1. Tapping a phone number or link usually
 * asks for confirmation, and after Accept the phone records "dial: …" or "open: …" in LastOpened,
 * which is how the tests see where a link went.
 */
using System.Linq;
using AlneTra.Resources;
using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // ZalteVan: campaigns, brands and branches, support, notifications and About.
    public class ZalteVanCatalogueTests
    {
        [Fact]
        public void CampaignsTabListsTheServersCampaigns()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            var screen = phone.Run("tap Skip");
            Assert.Equal("AlneTra.ZalteVan.Views.CampaignsPage", phone.PageType);
            // Each of the three seeded campaigns is shown by an image under its id.
            foreach (var id in new[] { 1, 2, 3 })
                Assert.Contains($"CachedImage \"https://media.loyalty.example/campaigns/{id}.jpg\"", screen);
        }

        [Fact]
        public void ACampaignShowsItsTextWithItsPhoneAndWebLinks()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            var screen = phone.Run("tap listView#1");
            Assert.Contains("Label \"Coffee prizes\"", screen);
            Assert.Contains("Label \"Members choose one prize a day while stocks last.\"", screen);
            // The contact caption stays "Əlaqə:" in English too, and the label can be tapped.
            Assert.Contains("Label \"Əlaqə: 0125550201\" (tap)", screen);
            Assert.Contains("dialog: alert \"Information\" \"You want to call our support?\"", phone.Run("tap \"0125550201\""));
            phone.Run("answer Accept");
            // Only after Accept is the number dialled.
            Assert.Equal("dial: 0125550201", phone.LastOpened);
            phone.Run("tap \"https://loyalty.example/coffee\"");
            Assert.Equal("open: https://loyalty.example/coffee", phone.LastOpened);
        }

        [Fact]
        public void ACampaignsShopsAreItsBranches()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            phone.Run("tap listView#1");
            // Shops lists only this campaign's branches: Coffee Corner, not Green Market.
            var screen = phone.Run("tap Shops");
            Assert.Equal("AlneTra.ZalteVan.Views.MerchantListPage", phone.PageType);
            Assert.Contains("Label \"Coffee Corner\"", screen);
            Assert.DoesNotContain("Green Market", screen);
        }

        [Fact]
        public void ABrandShowsItsBranches()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            Assert.Contains("Label \"Star Cinema\"", phone.Run("tab Merchants"));
            // The first brand's list holds both Green Market branches and no other brand's.
            var screen = phone.Run("tap listView#1");
            Assert.Contains("Label \"Green Market Central\"", screen);
            Assert.Contains("Label \"Green Market Seaside\"", screen);
            Assert.DoesNotContain("Coffee Corner", screen);
        }

        [Fact]
        public void CallingABranchDialsItsNumberOnceConfirmed()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            phone.Run("tab Merchants");
            phone.Run("tap listView#1");
            phone.Run("tap \"Phone: +994125550102\"");
            phone.Run("answer Decline");
            // Declining leaves LastOpened null, so nothing was dialled.
            Assert.Null(phone.LastOpened);
            phone.Run("tap \"Phone: +994125550102\"");
            phone.Run("answer Accept");
            Assert.Equal("dial: +994125550102", phone.LastOpened);
        }

        [Fact]
        public void ABranchOnTheMapHasItsPin()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            phone.Run("tab Merchants");
            phone.Run("tap listView#3");
            var screen = phone.Run("tap \"Show List on Map\"");
            Assert.Equal("AlneTra.ZalteVan.Views.MerchantMapPage", phone.PageType);
            // The pin label gives the brand's name, a line break and the branch address.
            Assert.Contains("Label \"Star Cinema\\nMall, 3rd floor\"", screen);
        }

        [Fact]
        public void CallUsDialsTheSupportNumber()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            phone.Run("tab Support");
            phone.Run("tap CallUs");
            phone.Run("answer Accept");
            // The support number dialled is "*5555".
            Assert.Equal("dial: *5555", phone.LastOpened);
        }

        [Fact]
        public void ACustomerWritesToSupportAndIsThankedAndTakenHome()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            // A logged-in customer's email is already filled in on the support form.
            Assert.Contains("Entry email \"ayla@example.com\"", phone.Run("tab Support"));
            phone.Run("type message Where is my bonus?");
            Assert.Contains("\"Thank you! We Received your message", phone.Run("tap sendButton"));
            phone.Run("answer Accept");
            Assert.Equal("AlneTra.ZalteVan.Views.CampaignsPage", phone.PageType);
            // Exactly one mail was sent, from the customer's address and holding the typed
            // message.
            var mail = Assert.Single(server.Sent, m => m.Kind == "Mail");
            Assert.Equal(("ayla@example.com", "Where is my bonus?"), (mail.From, mail.Text));
        }

        [Fact]
        public void ACustomerReadsNotificationsAndCallsTheirNumber()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            var screen = phone.Run("tab Notifications");
            Assert.Contains("Label \"Weekend offer\"", screen);
            Assert.Contains("Label \"Double bonus at Green Market this weekend.\"", screen);
            // The number in a notification can be tapped and dialled like a campaign's.
            phone.Run("tap \"Əlaqə: +994 12 555 01 01\"");
            phone.Run("answer Accept");
            Assert.Equal("dial: +994 12 555 01 01", phone.LastOpened);
        }

        [Fact]
        public void AboutShowsTheAppsAboutPage()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            var screen = phone.Run("menu About");
            Assert.Equal("AlneTra.ZalteVan.Views.AboutPage", phone.PageType);
            // The label and text come from AppResources, joined by ": ".
            Assert.Contains($"{AppResources.AboutLabel2}: {AppResources.AboutText2}", screen);
        }

        // The links pulled out of a campaign's description: "caption: tel:" / "url:" on their own
        // line, or "Əlaqə:/Ətraflı:" followed by a number or an address.
        [Theory]
        [InlineData("Daily prizes. Əlaqə: +994 12 555 02 01", "Əlaqə: +994 12 555 02 01", "dial: +994 12 555 02 01")]
        [InlineData("Daily prizes. Ətraflı: www.loyalty.example/coffee", "Ətraflı: www.loyalty.example/coffee", "open: http://www.loyalty.example/coffee")]
        public void ACampaignDescriptionsLinksBecomeTappable(string description, string link, string opened)
        {
            using var server = LoyaltyServer.Start();
            lock (server.Store)
                server.Store.Seed.Campaigns[0] = server.Store.Seed.Campaigns[0] with { Description = description };
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            var screen = phone.Run("tap listView#1");
            // The text before the link stays a plain label.
            Assert.Contains("Label \"Daily prizes.\"", screen);
            Assert.Contains($"Label \"{link}\" (tap)", screen);
            phone.Run($"tap \"{link}\"");
            phone.Run("answer Accept");
            Assert.Equal(opened, phone.LastOpened);
        }

        [Fact]
        public void TheSupportFormWantsAnEmailAndAMessage()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            phone.Run("tab Support");
            phone.Run("type message Hello");
            // Without an email the form fails first on the email.
            Assert.Contains("dialog: alert \"Error\" \"Email address is not valid!\"", phone.Run("tap sendButton"));
            phone.Run("answer Accept");
            phone.Run("type email ayla@example.com");
            // A message of one space counts as empty.
            phone.Run("type message \" \"");
            Assert.Contains("dialog: alert \"Error\" \"You need to fill all fields!\"", phone.Run("tap sendButton"));
            phone.Run("answer Accept");
            Assert.Equal("AlneTra.ZalteVan.Views.SupportPage", phone.PageType);
            // Neither failed try sent any mail.
            Assert.DoesNotContain(server.Sent, m => m.Kind == "Mail");
        }

        [Fact]
        public void AnEmptyCatalogueTellsTheGuestSoAndNotificationsAskForALogin()
        {
            using var server = LoyaltyServer.Start();
            lock (server.Store)
                server.Store.Seed.Campaigns.Clear();
            using var phone = Customers.ZalteVanInEnglish(server);
            // With no campaigns the guest gets an information alert.
            Assert.Contains("dialog: alert \"Information\" \"No campaign found.", phone.Run("tap Skip"));
            phone.Run("answer Accept");
            Assert.Contains("Label \"You have to be logged in to see info details!\"", phone.Run("tab Notifications"));
            // The guest's notifications page offers a Login button that opens the login page.
            phone.Run("tap \"Login\"");
            Assert.Equal("AlneTra.ZalteVan.Views.LoginPage", phone.PageType);
        }
    }
}
