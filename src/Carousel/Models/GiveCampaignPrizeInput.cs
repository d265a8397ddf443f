/*
 * Request model that identifies a prize, a campaign and a customer by integer ids.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class GiveCampaignPrizeInput : OperationRequest
    {
        public int PrizeId { get; set; }
        public int CampaignId { get; set; }
        public int CustomerId { get; set; }
    }
}
