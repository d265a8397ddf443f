/*
 * Describes one popup page as text, an image URL and an optional prize id that defaults to 0.
 */
namespace AlneTra.ViewModels.Main
{
    public class PopupDataPage
    {
        public PopupDataPage(string text, string imageUrl, int prizeId = 0)
        {
            Text = text;

            ImageUrl = imageUrl;

            PrizeId = prizeId;
        }

        public PopupDataPage()
        {

        }

        public string Text { get; set; }

        public string ImageUrl { get; set; }

        public int PrizeId { get; set; }
    }
}
