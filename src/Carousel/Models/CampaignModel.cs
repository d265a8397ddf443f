/*
 * Minimal campaign record pairing an integer id with an image URL string.
 */
namespace Carousel.Models
{
    public class CampaignModel
    {
        public int Id { get; set; }
        public string ImageUrl { get; set; }
    }
}
