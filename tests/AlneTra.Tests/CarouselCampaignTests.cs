using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // The Carousel home, its campaigns and prizes, on the headless phone against the loyalty server.
    public class CarouselCampaignTests
    {
        [Fact]
        public void HomeListsTheCampaignsToAGuest()
        {
            using var server = LoyaltyServer.Start();
            using var phone = new Phone("Carousel", server.Url);
            phone.Run("tap Skip");
            phone.Run("tap btRegister");
            var screen = phone.Run("tap SkipLabel");
            System.IO.File.WriteAllText("/tmp/g11/home.txt", screen);
            Assert.Contains("Coffee prizes", screen);
        }
    }
}
