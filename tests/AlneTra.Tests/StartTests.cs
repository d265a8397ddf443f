using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // The start of each flavour on the headless phone against the loyalty server.
    public class StartTests
    {
        [Fact]
        public void ZalteVanShowsItsSplashThenTheLoginPage()
        {
            using var server = LoyaltyServer.Start();
            using var phone = new Phone("ZalteVan", server.Url);
            Assert.Equal("AlneTra.ZalteVan.Views.LoginPage", phone.PageType);
            var screen = phone.Run("show");
            // The texts come from AppResources, in ZalteVan's default language.
            Assert.Contains("Entry mobile \"\" hint=\"Mobil nömrə\"", screen);
            Assert.Contains("Button loginButton \"Daxil ol\" (disabled)", screen);
        }
    }
}
