using System.Collections.Generic;
using HeadlessPhone;
using Loyalty;

namespace AlneTra.Tests
{
    // A customer that signed up and activated before the test, through the server's own calls.
    static class Customers
    {
        public static Customer Activated(LoyaltyServer server, string mobile, string password, string email = "ayla@example.com")
        {
            lock (server.Store)
            {
                server.Store.AddCustomer(new Args(new Dictionary<string, string>
                {
                    ["Name"] = "Ayla", ["Surname"] = "Demir", ["Email"] = email, ["Mobile"] = mobile,
                    ["Password"] = password, ["RePassword"] = password, ["Gender"] = "2",
                }));
                var customer = server.Store.FindCustomer(mobile);
                server.Store.Validate(new Args(new Dictionary<string, string> { ["MobilePhone"] = mobile, ["ConfirmCode"] = customer.ActivationCode }));
                return customer;
            }
        }

        // Starts ZalteVan on a fresh phone and picks English on the login page, as an
        // English-speaking user does (the app starts in Azerbaijani).
        public static Phone ZalteVanInEnglish(LoyaltyServer server)
        {
            var phone = new Phone("ZalteVan", server.Url);
            phone.Run("tap lbLanguageEN");
            return phone;
        }

        // Logs in on the ZalteVan login page as the user does.
        public static Phone ZalteVanLoggedIn(LoyaltyServer server, string mobile, string pin)
        {
            var phone = new Phone("ZalteVan", server.Url);
            phone.Run("type mobile " + mobile);
            phone.Run("type password " + pin);
            phone.Run("tap loginButton");
            return phone;
        }

        // Carousel from the app's start to the login page: onboarding skipped, then "Üye Olun".
        public static Phone CarouselAtLogin(LoyaltyServer server)
        {
            var phone = new Phone("Carousel", server.Url);
            phone.Run("tap SkipButton");
            phone.Run("tap btRegister");
            return phone;
        }

        // Carousel's home page as a guest: the login page's skip.
        public static Phone CarouselGuest(LoyaltyServer server)
        {
            var phone = CarouselAtLogin(server);
            phone.Run("tap SkipLabel");
            return phone;
        }

        // Carousel's home page, logged in in Türkçe, as a Turkish user does.
        public static Phone CarouselLoggedIn(LoyaltyServer server, string mobile, string password)
        {
            var phone = CarouselAtLogin(server);
            phone.Run("tap ChangeLanguageLabel");
            phone.Run("answer Türkçe");
            phone.Run("type MobileEntry " + mobile);
            phone.Run("type PasswordEntry " + password);
            phone.Run("tap btLogin");
            return phone;
        }
    }
}
