/*
 * Checks earning and spending bonus through the QR tab, rating, the bonus page, the side menu and
 * the profile on a logged-in ZalteVan phone, then the parsing and input rules those flows use.
 * Most tests start with LoggedIn, which creates the activated customer, sets the card balance on
 * the server and logs in, and hands the server's Customer record back through out so later asserts
 * read the card as it is after the phone acted. QR codes are fed with "scan <text>", where the
 * part before % picks the kind and the part after it carries the RRN or merchant number. Amounts
 * appear in screen text with a comma in some places and a dot in others, and the asserts follow
 * each place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // ZalteVan: earning and spending bonus by QR, rating, the bonus page, the side menu and the
    // profile, then the rules they rest on.
    public class ZalteVanBonusTests
    {
        const string Mobile = "501234567", Pin = "1234";

        /// <summary>
        /// The balance is written to TotalAmount under the lock before the phone logs in, so the
        /// app already sees it.
        /// </summary>
        static Phone LoggedIn(LoyaltyServer server, out Customer customer, decimal balance = 0)
        {
            customer = Customers.Activated(server, Mobile, Pin);
            lock (server.Store)
                customer.Card.TotalAmount = balance;
            return Customers.ZalteVanLoggedIn(server, Mobile, Pin);
        }

        [Fact]
        public void ScanningAMerchantsCodeEarnsItsBonusOnce()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer);
            phone.Run("tab QR");
            // "500100000001" after the % becomes the RRN of the one transaction stored, and the
            // bonus shown is 12,50.
            var screen = phone.Run("scan QRBonusGain%500100000001");
            Assert.Contains("Label \"Received successfully!\"", screen);
            Assert.Contains("Label \"12,50\"", screen);
            // On the result page loginButton goes on to the rating page.
            phone.Run("tap loginButton");
            Assert.Equal("AlneTra.ZalteVan.Views.QRRatingPage", phone.PageType);
            phone.Run("tab QR");
            // A QR text without a loyalty prefix gets this alert.
            Assert.Contains("dialog: alert \"Error\" \"Error occurred successfully!\"", phone.Run("scan https://example.com/menu"));
            phone.Run("answer Accept");
            // The same code scanned again is refused as already used.
            Assert.Contains("dialog: alert \"Error\" \"This code has already been used.\"", phone.Run("scan QRBonusGain%500100000001"));
            // A code whose confirmation failed can be scanned again to retry.
            phone.Run("answer Accept");
            Assert.Contains("dialog: alert \"Error\" \"This code has already been used.\"", phone.Run("scan QRBonusGain%500100000001"));
            lock (server.Store)
            {
                Assert.Equal(12.50m, customer.Card.AvailableAmount);
                // After three scans there is still one transaction and 12.50 of bonus, so the code
                // was counted once.
                Assert.Equal("500100000001", server.Store.Transactions.Single().RRN);
            }
        }

        [Fact]
        public void SpendingPointsGivesTheCashierACode()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer, balance: 20);
            phone.Run("tab QR");
            // A spend code carries the merchant number after the %, and the amount page opens with
            // the card balance 20,00.
            Assert.Contains("Label BalanceText \"20,00<sup>₼</sup>\"", phone.Run("scan QRBonusSpent%10000001"));
            phone.Run("type amount 5.25");
            // yeButton confirms the amount; the IRN on the result screen is what the cashier gets.
            var screen = phone.Run("tap yeButton");
            Assert.Equal("AlneTra.ZalteVan.Views.QRSpendResultPage", phone.PageType);
            phone.Run("tap loginButton");
            Assert.Equal("AlneTra.ZalteVan.Views.QRRatingPage", phone.PageType);
            lock (server.Store)
            {
                var spending = server.Store.Transactions.Single();
                Assert.Contains($"Label \"{spending.IRN}\"", screen);
                Assert.Equal(("10000001", 5.25m), (spending.MerchantNo, spending.Amount));
                // 20 - 5.25 = 14.75 is left on the card.
                Assert.Equal(14.75m, customer.Card.AvailableAmount);
            }
        }

        [Fact]
        public void RatingSendsTheStarsThenThanksAndGoesHome()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer);
            phone.Run("tab QR");
            phone.Run("scan QRBonusGain%500100000002");
            // Send stays disabled until stars are chosen.
            Assert.Contains("Button loginButton \"Send\" (disabled)", phone.Run("tap loginButton"));
            phone.Run("type Rating 4");
            Assert.Contains("Thank you for rating us!", phone.Run("tap loginButton"));
            Assert.Equal("AlneTra.ZalteVan.Views.CampaignsPage", phone.PageType);
            phone.Run("tab QR");
            // The QR tab afterwards opens the scanner page again.
            Assert.Equal("AlneTra.ZalteVan.Views.QRNativePage2", phone.PageType);
            lock (server.Store)
                Assert.Equal((customer.Card.CardId.ToString(), 4), server.Store.Ratings.Select(r => (r.CardId, r.Rate)).Single());
        }

        [Fact]
        public void BonusPageShowsTheBalanceAndTheLastThreeMonths()
        {
            using var server = LoyaltyServer.Start();
            var customer = Customers.Activated(server, Mobile, Pin);
            lock (server.Store)
            {
                // Both calls below take the customer's card by these two keys.
                var card = new Dictionary<string, string> { ["VCardId"] = customer.Card.CardId.ToString(), ["CardNo"] = customer.Card.CardNo };
                server.Store.ApprovePreauthorization(new Args(card.Append(new("RRN", "500100000001"))));
                // The Amount "250" is in hundredths, a 2.50 spend at merchant 20000001.
                server.Store.ExecuteVirtualRuleManager(new Args(card.Append(new("MerchantNo", "20000001")).Append(new("Amount", "250"))));
                // This transaction is four months old and falls outside the three months the page
                // lists.
                server.Store.Transactions.Add(new Transaction { Date = DateTime.Now.AddMonths(-4), CardNo = customer.Card.CardNo, MerchantName = "Star Cinema", Amount = 50, CBAmount = 5 });
            }
            using var phone = Customers.ZalteVanLoggedIn(server, Mobile, Pin);
            var screen = phone.Run("menu Bonus Page");
            Assert.Equal("AlneTra.ZalteVan.Views.TransactionsPage", phone.PageType);
            Assert.Contains("Label \"Ayla Demir\"", screen);
            Assert.Contains("Label \"12.50<sup>₼</sup>\"", screen);
            Assert.Contains("Label \"10.00<sup>₼</sup>\"", screen);
            // The preauthorisation is listed as 125,00 earning 12,50 bonus, and the spend as 2,50
            // bonus.
            Assert.Contains("Label \"+ 125,00<sup>₼</sup> (+12,50 Bonus)\"", screen);
            Assert.Contains("Label \"- 2,50 Bonus\"", screen);
            Assert.DoesNotContain("Star Cinema", screen);
        }

        [Fact]
        public void SideMenuShowsTheNameAndTheBalanceOfTheMomentItOpens()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer);
            // The menu shows 0.00 before any scan.
            Assert.Contains("Label \"0.00<sup>₼</sup>\"", phone.Run("menu"));
            phone.Run("tab QR");
            phone.Run("scan QRBonusGain%500100000003");
            var menu = phone.Run("menu");
            Assert.Contains("Label \"Ayla Demir\"", menu);
            // Opened again after a 5.00 gain, the menu shows the new balance, so it reads it each
            // time it opens.
            Assert.Contains("Label \"5.00<sup>₼</sup>\"", menu);
            lock (server.Store)
                Assert.Equal(5m, customer.Card.AvailableAmount);
        }

        [Fact]
        public void ProfileSavesTheNewEmail()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer);
            phone.Run("menu Profile");
            phone.Run("type email ayla.demir@example.org");
            Assert.Contains("dialog: alert \"Information\" \"Your account information has been updated successfully\"", phone.Run("tap btnSave"));
            phone.Run("answer Accept");
            // After the update alert the app goes back to the campaigns.
            Assert.Equal("AlneTra.ZalteVan.Views.CampaignsPage", phone.PageType);
            lock (server.Store)
                Assert.Equal("ayla.demir@example.org", customer.Email);
        }

        [Fact]
        public void ChangedPinIsTheOneTheServerTakes()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer);
            phone.Run("menu Profile");
            phone.Run("tap \"Change Password\"");
            phone.Run("type oldPassword 1234");
            phone.Run("type password 4321");
            phone.Run("type password2 4321");
            // The old PIN is checked on the phone, and the server then holds the new one.
            Assert.Contains("Successfully Password Reset", phone.Run("tap resetPasswordButton"));
            lock (server.Store)
                Assert.Equal("4321", customer.Password);
        }

        // ---- the rules these jobs rest on ----

        [Theory]
        [InlineData("QRBonusGain%500100000001", QRType.QRBonusGain)]
        [InlineData("QRBonusSpent%10000001", QRType.QRBonusSpent)]
        [InlineData(" QRBonusSpent %10000001", QRType.QRBonusSpent)]
        [InlineData("https://example.com/menu", QRType.QRNotDefined)]
        [InlineData(null, QRType.QRNotDefined)]
        public void QrTextIsReadByItsPrefix(string text, QRType type)
        {
            // The prefix decides the type; spaces around it are ignored, and null or any other
            // text gives QRNotDefined.
            Assert.Equal(type, ZalteVan.QRHelper.GetQRType(text));
        }

        [Theory]
        [InlineData("12,5", 12.5)]
        [InlineData("12.05", 12.05)]
        [InlineData(",5", 0.5)]
        [InlineData("7", 7)]
        [InlineData("abc", 0)]
        public void AmountsReadWithEitherSeparator(string text, double amount)
        {
            // Comma or dot both separate decimals, ",5" reads as 0.5, and text that is not a
            // number reads as 0.
            Assert.Equal(amount, NApp.ToDouble(text), 6);
        }

        [Theory]
        [InlineData("1250", 12.50)]
        [InlineData("5", 0.05)]
        public void BankNotationIsInHundredths(string text, double amount)
        {
            // Bank notation counts hundredths: "1250" is 12.50 and "5" is 0.05.
            Assert.Equal((decimal)amount, NApp.ToDecimalFromBankNotation(text));
        }

        [Fact]
        public void AmountPageTakesOnlyAnAmountWithinTheBalance()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer, balance: 10);
            phone.Run("tab QR");
            phone.Run("scan QRBonusSpent%10000001");
            // The entry rewrites what is typed: "1234.567" is kept as "123.56" and "12,345" as
            // "12,34".
            Assert.Contains("Entry amount \"123.56\"", phone.Run("type amount 1234.567"));
            Assert.Contains("Entry amount \"12,34\"", phone.Run("type amount 12,345"));
            // An amount over the balance of 10, zero and empty all get the same alert and clear
            // the entry.
            foreach (var mistake in new[] { "20", "0", "" })
            {
                phone.Run("type amount " + mistake);
                Assert.Contains("dialog: alert \"Error\" \"Amount field cannot be empty!\"", phone.Run("tap yeButton"));
                Assert.Contains("Entry amount \"\"", phone.Run("answer Accept"));
            }
            // noButton asks whether to close the scanner, and accepting goes back to the
            // campaigns.
            Assert.Contains("\"Do you want to close QR scanner?\"", phone.Run("tap noButton"));
            phone.Run("answer Accept");
            Assert.Equal("AlneTra.ZalteVan.Views.CampaignsPage", phone.PageType);
            lock (server.Store)
                Assert.Equal((0m, 0), (customer.Card.SpentAmount, server.Store.Transactions.Count));
        }

        [Fact]
        public void ProfileAndPinMistakesReachNoServer()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server, out var customer);
            phone.Run("menu Profile");
            // Saving an unchanged profile is refused on the phone.
            Assert.Contains("dialog: alert \"Error\" \"Account information is up to date\"", phone.Run("tap btnSave"));
            phone.Run("answer Accept");
            phone.Run("type email not-an-email");
            Assert.Contains("emailHelper hint=\"E-mail\" error=\"Email address is not valid!\"", phone.Run("tap btnSave"));
            phone.Run("tap \"Change Password\"");
            phone.Run("type oldPassword 9999");
            phone.Run("type password 4321");
            phone.Run("type password2 4322");
            // A wrong current PIN and a mismatched repeat are both reported on one screen.
            var screen = phone.Run("tap resetPasswordButton");
            Assert.Contains("oldPasswordHelper hint=\"Your current password\" error=\"Wrong password!\"", screen);
            Assert.Contains("password2Helper hint=\"Repeate new password\" error=\"Passwords do not match!\"", screen);
            lock (server.Store)
                Assert.Equal(("ayla@example.com", Pin), (customer.Email, customer.Password));
        }

        [Fact]
        public void GuestIsAskedToLogInOnTheQrTabAndInTheMenu()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            // As a guest the QR tab shows a request to log in instead of the scanner.
            Assert.Contains("Label \"You have to be logged in to see info details!\"", phone.Run("tab QR"));
            var menu = phone.Run("menu");
            Assert.Contains("Label \"You have to be logged in to see info details!\"", menu);
            // The guest's menu has no Bonus Page entry.
            Assert.DoesNotContain("Bonus Page", menu);
        }
    }
}
