/*
 * Checks the Carousel store lists by sector and the profile tab's pages on a headless phone
 * against a loyalty server that each test starts for itself. Where a test needs server data first,
 * such as a prize won or transactions, `Call` runs the store method under the store's lock before
 * the phone logs in, so the app loads that data. Logged-in tests enter the mobile as "(532) 123
 * 4567" though the customer signed up with plain digits, and the profile still shows 5321234567.
 */
using System.Collections.Generic;
using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // The Carousel stores by sector and the profile tab (wallet, transactions, notifications,
    // terms), on the headless phone against the loyalty server.
    public class CarouselProfileTests
    {
        /// <summary>
        /// Takes a store method as a method group, builds its `Args` from the dictionary and runs
        /// it inside the store's lock. It returns the `Reply` so a caller can check `IsSuccess`.
        /// </summary>
        static Reply Call(LoyaltyServer server, System.Func<Args, Reply> call, Dictionary<string, string> args)
        {
            lock (server.Store)
                return call(new Args(args));
        }

        [Fact]
        public void StoresOfASectorAreListed()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            phone.Run("tab Mağazalar");
            // The `btAlisveris` sector lists both Green Market stores and not Coffee Corner, which
            // belongs to another sector.
            var screen = phone.Run("tap btAlisveris");
            Assert.Equal("AlneTra.Views.Merchants.RestaurantPage", phone.PageType);
            Assert.Contains("\"Green Market Central\"", screen);
            Assert.Contains("\"Green Market Seaside\"", screen);
            Assert.DoesNotContain("Coffee Corner", screen);
        }

        [Fact]
        public void AStoreShowsItsDetailAndBackClosesIt()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            phone.Run("tab Mağazalar");
            phone.Run("tap btEglence");
            // Opens the first store of the `btEglence` sector; back then returns to the same list
            // page.
            var screen = phone.Run("tap MerchantList#1");
            Assert.Equal("AlneTra.Views.MerchantDetail.RoomBookingPage", phone.PageType);
            Assert.Contains("Label \"Star Cinema\"", screen);
            Assert.Contains("Label \"3\"", screen);
            Assert.Contains("Label \"+994125550301\"", screen);
            Assert.Contains("Image \"https://media.loyalty.example/merchants/4.jpg\"", screen);
            phone.Run("back");
            Assert.Equal("AlneTra.Views.Merchants.RestaurantPage", phone.PageType);
        }

        [Fact]
        public void TheProfileTabShowsTheCustomer()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "5321234567", "1234");
            // The formatted mobile still logs in, and the profile shows the plain digits.
            using var phone = Customers.CarouselLoggedIn(server, "(532) 123 4567", "1234");
            var screen = phone.Run("tab Profil");
            Assert.Equal("AlneTra.Views.SettingPage", phone.PageType);
            Assert.Contains("Label \"Ayla Demir\"", screen);
            Assert.Contains("Label \"5321234567\"", screen);
        }

        [Fact]
        public void TheWalletListsThePrizesWon()
        {
            using var server = LoyaltyServer.Start();
            var customer = Customers.Activated(server, "5321234567", "1234");
            // The prize is given before login and must succeed, so the wallet has one entry when
            // it loads.
            Assert.True(Call(server, server.Store.GiveCampaignPrize, new() { ["CustomerId"] = $"{customer.Id}", ["CampaignId"] = "1", ["PrizeId"] = "1" }).IsSuccess);
            using var phone = Customers.CarouselLoggedIn(server, "(532) 123 4567", "1234");
            phone.Run("tab Profil");
            var screen = phone.Run("tap \"Cüzdanım\"");
            Assert.Equal("AlneTra.Carousel.Views.WalletPage", phone.PageType);
            Assert.Contains("Label \"Free coffee\"", screen);
            Assert.Contains("Label \"Any size\"", screen);
            // Tapping the wallet row shows the prize's full image, without the "s" suffix the home
            // page used.
            screen = phone.Run("tap listView#1");
            Assert.Contains("Image DisplayImage \"https://media.loyalty.example/prizes/1.jpg\"", screen);
        }

        [Fact]
        public void TheTransactionHistoryShowsTheCustomersTransactions()
        {
            using var server = LoyaltyServer.Start();
            var customer = Customers.Activated(server, "5321234567", "1234");
            // Prepares the customer's transactions straight on the store before login, keyed by
            // the customer's card.
            Call(server, server.Store.ApprovePreauthorization, new() { ["VCardId"] = $"{customer.Card.CardId}", ["RRN"] = "500100000001" });
            Call(server, server.Store.ExecuteVirtualRuleManager, new() { ["CardNo"] = customer.Card.CardNo, ["MerchantNo"] = "20000001", ["Amount"] = "500" });
            using var phone = Customers.CarouselLoggedIn(server, "(532) 123 4567", "1234");
            phone.Run("tab Profil");
            var screen = phone.Run("tap \"Transactions History\"");
            Assert.Equal("AlneTra.Views.History.TransactionHistoryPage", phone.PageType);
            // Newest first: the spending debits the bonus spent, the earning credits its purchase and bonus.
            Assert.Matches("(?s)Label \"Coffee Corner\"\\s+Label \"- 5[.,]00 Bonus\"\\s+Label \"Bonus spending\".*"
                + "Label \"Green Market Central\"\\s+Label \"\\+ 125[.,]00₺ \\(\\+12[.,]50 Bonus\\)\"\\s+Label \"Purchase bonus\"", screen);
            Assert.DoesNotContain("ENGLISH HOME", screen);
        }

        [Fact]
        public void NotificationsOpenFromTheProfileTabNewestFirst()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "5321234567", "1234");
            using var phone = Customers.CarouselLoggedIn(server, "(532) 123 4567", "1234");
            phone.Run("tab Profil");
            var screen = phone.Run("tap \"Notifications\"");
            Assert.Equal("AlneTra.Views.Notification.SocialNotificationPage", phone.PageType);
            // The regex requires row 1 to be "Weekend offer" and row 2 "Welcome", which pins the
            // newest-first order.
            Assert.Matches("(?s)row notificationList#1\\s+Label \"Weekend offer\".*row notificationList#2\\s+Label \"Welcome\"", screen);
        }

        [Fact]
        public void TermsAndPrivacyOpenFromTheProfileTab()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            phone.Run("tab Profil");
            var screen = phone.Run("tap \"Terms of Service\"");
            Assert.Equal("AlneTra.Views.StaticDocs.StaticDoc", phone.PageType);
            Assert.Contains("Details \"Terms of Service\"", screen);
            // Back returns to the profile tab so the second document can be opened from it.
            phone.Run("back");
            screen = phone.Run("tap \"Privacy\"");
            Assert.Contains("Details \"Privacy Notice\"", screen);
        }

        // The sector filter without a sector given: the "Yeme - İçme" tab lists that group only.
        [Fact]
        public void TheFoodTabListsItsSectorByDefault()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            var screen = phone.Run("tab Yeme - İçme");
            Assert.Equal("AlneTra.Views.Merchants.RestaurantPage", phone.PageType);
            Assert.Contains("Label \"Coffee Corner\"", screen);
            // With no second row, the food tab lists a single store.
            Assert.DoesNotContain("row MerchantList#2", screen);
        }

        // Without a signed-in customer: the history says why it is empty, and no notifications show.
        [Fact]
        public void AGuestHasNoTransactionsAndNoNotifications()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselGuest(server);
            phone.Run("tab Profil");
            var screen = phone.Run("tap \"Transactions History\"");
            // A guest has no card, so the history page shows an error alert, answered with Accept.
            Assert.Contains("dialog: alert \"Error\" \"Card not found.\"", screen);
            phone.Run("answer Accept");
            // Back returns to the profile tab, where a guest's notifications page shows its empty
            // label.
            phone.Run("back");
            screen = phone.Run("tap \"Notifications\"");
            Assert.Contains("Label noNotifications \"No new notifications\"", screen);
        }
    }
}
