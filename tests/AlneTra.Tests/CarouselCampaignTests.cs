/*
 * Drives the Carousel app on a headless phone against a loyalty server that each test starts for
 * itself and disposes at the end. Each `phone.Run` command returns the text of the screen it
 * leaves behind. Tests check that text, `PageType` and `LastOpened`, and read what the server
 * recorded (prizes given, saved steps) under a lock on `server.Store`. Seed changes are made under
 * that same lock and before the phone is created, so the app sees them from its first load.
 * Logged-in phones pick Türkçe on the login page, which is why dialog buttons are looked up
 * through `Tr`.
 */
using System.Globalization;
using System.Linq;
using AlneTra.Resources;
using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // The Carousel home, its campaigns, prizes and the pedometer, on the headless phone against
    // the loyalty server.
    public class CarouselCampaignTests
    {
        // The app's texts in the language the member logged in with.
        static string Tr(string name) => AppResources.ResourceManager.GetString(name, new CultureInfo("tr"));

        /// <summary>
        /// Copies the prizes given into an array while holding the store's lock. Later LINQ and
        /// assertions then enumerate that snapshot and not the store's own collection.
        /// </summary>
        static PrizeGiven[] Given(LoyaltyServer server)
        {
            lock (server.Store)
                return server.Store.PrizesGiven.ToArray();
        }

        [Fact]
        public void HomeListsCampaignsAndPromotedPrizesAndShowsACampaignPopupOnce()
        {
            using var server = LoyaltyServer.Start();
            // Index 3 is the fourth seeded campaign, the one whose link is the festival page.
            // `with` builds a changed copy that replaces the array slot, and this must happen
            // before the phone starts so the home page sees the popup flag.
            lock (server.Store)
                server.Store.Seed.Campaigns[3] = server.Store.Seed.Campaigns[3] with { IsShowPopup = true };
            using var phone = Customers.CarouselGuest(server);
            // `show` only returns the current screen; the campaign popup is already up on arrival
            // at home.
            var popup = phone.Run("show");
            Assert.Contains("Label PageText \"Concerts on the roof terrace\"", popup);
            // Accepting the popup opens the campaign's link, which the phone records in
            // `LastOpened`.
            phone.Run("tap AcceptButton");
            Assert.Equal("open: https://loyalty.example/festival", phone.LastOpened);
            // Leaving for the profile tab and coming back reloads the home page. `PageType` being
            // `ArticleCardPage` afterwards shows the popup did not come back.
            phone.Run("tab Profil");
            var home = phone.Run("tab Ana Sayfa");
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
            Assert.Contains("Image \"https://media.loyalty.example/prizes/1s.jpg\" (tap)", home);
            Assert.Contains("Label \"Coffee Corner\"", home);
            Assert.Contains("Label \"Coffee prizes\"", home);
            Assert.Contains("Label \"Summer festival\"", home);
        }

        /// <summary>
        /// With both the popup and banner flags set, accepting must not produce an app error, and
        /// the phone still ends on `ArticleCardPage`.
        /// </summary>
        [Fact]
        public void AcceptingThePopupOfABannerCampaignLeavesTheHomePage()
        {
            using var server = LoyaltyServer.Start();
            lock (server.Store)
                server.Store.Seed.Campaigns[3] = server.Store.Seed.Campaigns[3] with { IsShowPopup = true, IsShowOnBanner = true };
            using var phone = Customers.CarouselGuest(server);
            Assert.DoesNotContain("app error", phone.Run("tap AcceptButton"));
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
        }

        [Fact]
        public void BackClosesThePrizePopupThroughTheActivity()
        {
            // `IsShowPopupForPrizes` on the first campaign makes the phone open on `PopupImage`
            // instead of the home page.
            using var server = LoyaltyServer.Start();
            lock (server.Store)
                server.Store.Seed.Campaigns[0] = server.Store.Seed.Campaigns[0] with { IsShowPopupForPrizes = true };
            using var phone = Customers.CarouselGuest(server);
            Assert.Equal("AlneTra.Controls.PopupImage", phone.PageType);
            phone.Run("back");
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
        }

        [Fact]
        public void ACampaignOpensWithItsImagesSubtitleDescriptionAndDates()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            // List rows are numbered from 1, so `listCampaigns#1` is the first campaign, the
            // coffee one.
            var screen = phone.Run("tap listCampaigns#1");
            Assert.Equal("AlneTra.Views.DetailPage", phone.PageType);
            Assert.Contains("Image \"https://media.loyalty.example/campaigns/1.jpg\"", screen);
            Assert.Contains("MdView mdSubtitle \"Pick a prize at Coffee Corner\"", screen);
            Assert.Contains("Members choose one prize a day while stocks last.", screen);
            // The dates show day and abbreviated month only, joined by " - ".
            Assert.Contains("Label \"01 Jan - 31 Dec\"", screen);
            phone.Run("tap backButton");
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
        }

        [Fact]
        public void ALinkCampaignOpensItsPageInTheBrowser()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            phone.Run("tap listCampaigns#4");
            phone.Run("tap btOpenLink");
            Assert.Equal("open: https://loyalty.example/festival", phone.LastOpened);
        }

        [Fact]
        public void AMemberChoosesAPrizeAndGetsIt()
        {
            using var server = LoyaltyServer.Start();
            // `Activated` returns the server's customer record, whose `Id` is compared with the
            // prize record at the end.
            var ayla = Customers.Activated(server, "5321234567", "1234");
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            phone.Run("tap listCampaigns#1");
            phone.Run("tap btChoosePrize");
            phone.Run("tap listView#1");
            // The confirm dialog has an empty title. Its buttons come from the Turkish resources
            // because this phone logged in with Türkçe.
            Assert.Contains($"dialog: alert \"\" \"Do you want Free coffee?\" [{Tr("Yes")}] [{Tr("Cancel")}]", phone.Run("tap AcceptButton"));
            // Answering Yes claims the prize. The success alert has a literal "Cüzdanıma Git"
            // button beside the translated Ok.
            Assert.Contains($"\"Free coffee has been added to your wallet.\" [Cüzdanıma Git] [{Tr("Ok")}]", phone.Run("answer " + Tr("Yes")));
            // Exactly one prize record must exist: this customer, campaign 1, prize 1.
            Assert.Equal(new[] { (ayla.Id, 1, 1) }, Given(server).Select(g => (g.CustomerId, g.CampaignId, g.PrizeId)));
        }

        [Fact]
        public void AMemberSharesTheirInvitationCode()
        {
            using var server = LoyaltyServer.Start();
            var ayla = Customers.Activated(server, "5321234567", "1234");
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            // The second campaign is the referral one and shows the member's own reference code.
            Assert.Contains($"Label \"{ayla.ReferenceCode}\"", phone.Run("tap listCampaigns#2"));
            phone.Run("tap btAddReferral");
            // Sharing is recorded in `LastOpened` with a `share:` prefix and the invitation text.
            Assert.Equal($"share: Join me with my invitation code {ayla.ReferenceCode}", phone.LastOpened);
        }

        [Fact]
        public void AMemberWhoseFriendsJoinedGetsTheReferralReward()
        {
            using var server = LoyaltyServer.Start();
            var ayla = Customers.Activated(server, "5321234567", "1234");
            // Makes three friends with mobiles 5320000001 to 5320000003. Each needs its own email
            // because the default is Ayla's.
            for (var i = 1; i <= 3; i++)
            {
                var friend = Customers.Activated(server, "532000000" + i, "1111", $"friend{i}@example.com");
                // `InvitedBy` is changed on the server's record, so it is done under the store's
                // lock.
                lock (server.Store)
                    friend.InvitedBy = ayla.ReferenceCode;
            }
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            phone.Run("tap listCampaigns#2");
            // With three invited friends, `btGivePrize` gives prize 3 of campaign 2 directly,
            // without a confirm dialog.
            Assert.Contains($"\"Gift voucher 10 has been added to your wallet.\" [Cüzdanıma Git] [{Tr("Ok")}]", phone.Run("tap btGivePrize"));
            Assert.Equal(new[] { (ayla.Id, 2, 3) }, Given(server).Select(g => (g.CustomerId, g.CampaignId, g.PrizeId)));
        }

        [Fact]
        public void AMemberWalksTheStepsInTheMallSavesThemAndWinsThePrize()
        {
            using var server = LoyaltyServer.Start();
            var ayla = Customers.Activated(server, "5321234567", "1234");
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            // The location must be set before the pedometer opens, since the page checks the mall
            // area when it opens.
            phone.Run("location 40.3790 49.8480");
            phone.Run("tap listCampaigns#3");
            phone.Run("tap btGotoPedometer");
            // 5200 steps passes the 5000 goal, so the completion label shows.
            Assert.Contains("Label lbCompleted \"Well done! You reached today's goal.\"", phone.Run("steps 5200"));
            phone.Run("tap FinishButton");
            // Finishing asks for confirmation, answered with the `warningAccept` resource text.
            phone.Run("answer " + Tr("warningAccept"));
            Assert.Contains("\"Smoothie has been added to your wallet.\"", phone.Run("tap WinButton"));
            lock (server.Store)
                Assert.Equal(new[] { (ayla.Id, 3, 5000) }, server.Store.Steps.Select(s => (s.CustomerId, s.CampaignId, s.StepCount)));
            Assert.Equal(new[] { (ayla.Id, 3, 4) }, Given(server).Select(g => (g.CustomerId, g.CampaignId, g.PrizeId)));
        }

        // ---- step counting and the area check

        // Inside the mall's box, or within IgnoredRange (100 m) of a corner, the steps count; else the page says no.
        [Theory]
        [InlineData("40.3790 49.8480", true)]
        [InlineData("40.3780 49.8475", true)]
        [InlineData("40.3770 49.8475", false)]
        public void StepsCountOnlyInsideTheMall(string location, bool counts)
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "5321234567", "1234");
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            phone.Run("location " + location);
            phone.Run("tap listCampaigns#3");
            var screen = phone.Run("tap btGotoPedometer");
            // The Turkish error label and the "/ 5000 Adım" goal label exclude each other, so each
            // data row checks both directions.
            Assert.Equal(!counts, screen.Contains("Label lbError \"Kampanya sadece AVM içerisinde geçerli.\""));
            Assert.Equal(counts, screen.Contains("Label \"/ 5000 Adım\""));
        }

        // The sensor reports a running total: each reading adds what it grew by, once also on the
        // page opened again, up to the goal.
        [Fact]
        public void StepsAddUpFromTheSensorToTheGoal()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "5321234567", "1234");
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            phone.Run("location 40.3790 49.8480");
            phone.Run("tap listCampaigns#3");
            phone.Run("tap btGotoPedometer");
            // Traced through the labels: 100 then 250 shows 350; after reopening, 1000 and 1000
            // take it to 2350. A reading of 9000 then stops at the 5000 goal, and the total
            // survives leaving and reopening the page.
            phone.Run("steps 100");
            Assert.Contains("Label \"350\"", phone.Run("steps 250"));
            phone.Run("back");
            phone.Run("tap btGotoPedometer");
            phone.Run("steps 1000");
            Assert.Contains("Label \"2350\"", phone.Run("steps 1000"));
            Assert.Contains("Label \"5000\"", phone.Run("steps 9000"));
        }

        // ---- the register prompt, prize quotas and the gain limit

        // A guest who goes for a prize or the pedometer is asked to sign up, and gets nothing.
        [Theory]
        [InlineData("Sign up to win prizes.", "tap listCampaigns#1", "tap btChoosePrize", "tap listView#1", "tap AcceptButton")]
        [InlineData("Sign up to count your steps.", "tap listCampaigns#3", "tap btGotoPedometer")]
        public void AGuestIsAskedToSignUp(string prompt, params string[] commands)
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            // Only the screen after the last command is kept, because the prompt appears at the
            // end of each command chain.
            var screen = "";
            foreach (var command in commands)
                screen = phone.Run(command);
            Assert.Contains($"Label PromptText \"{prompt}\"", screen);
            // Accepting the prompt takes the guest to the login page. No prize record may exist
            // afterwards.
            phone.Run("tap AcceptButton");
            Assert.Equal("AlneTra.Views.Login.LoginPage", phone.PageType);
            Assert.Empty(Given(server));
        }

        // One prize per customer in the coffee campaign: the server refuses a second one the app
        // still offers, and the app, once it knows, says so before asking.
        [Fact]
        public void TheGainLimitStopsASecondPrize()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "5321234567", "1234");
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            phone.Run("tap listCampaigns#1");
            phone.Run("tap btChoosePrize");
            // `btShowAll` makes the second prize row reachable. The first prize is claimed and its
            // success alert dismissed with Ok.
            phone.Run("tap btShowAll");
            phone.Run("tap listView#1");
            phone.Run("tap AcceptButton");
            phone.Run("answer " + Tr("Yes"));
            phone.Run("answer " + Tr("Ok"));
            // The app still offers a second prize, so the refusal comes from the server after Yes.
            phone.Run("tap listView#2");
            phone.Run("tap AcceptButton");
            Assert.Contains($"\"You have already won a prize in this campaign.\" [{Tr("Ok")}]", phone.Run("answer " + Tr("Yes")));
            // A new login loads the gain limit, and the alert now replaces the Yes/Cancel
            // question.
            using var again = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            again.Run("tap listCampaigns#1");
            again.Run("tap btChoosePrize");
            again.Run("tap listView#1");
            Assert.Contains($"dialog: alert \"\" \"You have already won a prize in this campaign.\" [{Tr("Ok")}]", again.Run("tap AcceptButton"));
            Assert.Single(Given(server));
        }

        // The cinema ticket has one a day: gone before the tap, the list says so; gone while the
        // member decides, the server does.
        [Fact]
        public void ADailyQuotaUsedUpStopsTheClaim()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "5321234567", "1234");
            // A second customer with a different email, used to use up the cinema ticket's daily
            // quota.
            var other = Customers.Activated(server, "5329876543", "4321", "can@example.com");
            using var phone = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            phone.Run("tap listCampaigns#1");
            phone.Run("tap btChoosePrize");
            phone.Run("tap btShowAll");
            phone.Run("tap listView#2");
            // The other customer's claim is made straight on the store while this phone's prize
            // popup is already open. The quota is therefore used up between the tap and the
            // answer.
            lock (server.Store)
                server.Store.GiveCampaignPrize(new Args(new System.Collections.Generic.Dictionary<string, string> { ["CustomerId"] = other.Id.ToString(), ["CampaignId"] = "1", ["PrizeId"] = "2" }));
            phone.Run("tap AcceptButton");
            // The server refuses the claim after Yes.
            Assert.Contains($"\"No prizes of this kind are left today.\" [{Tr("Ok")}]", phone.Run("answer " + Tr("Yes")));
            using var again = Customers.CarouselLoggedIn(server, "5321234567", "1234");
            again.Run("tap listCampaigns#1");
            again.Run("tap btChoosePrize");
            again.Run("tap btShowAll");
            // On a new login the list row itself shows the alert, and no `PopupImage` opens.
            var screen = again.Run("tap listView#2");
            Assert.Contains($"dialog: alert \"\" \"No prizes of this kind are left today.\" [{Tr("Ok")}]", screen);
            Assert.DoesNotContain("PopupImage", screen);
            // Only the other customer's ticket was recorded.
            Assert.Single(Given(server));
        }
    }
}
