/*
 * Request model that adds one integer campaign id to OperationRequest.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class GetPedometerStatsCriteria : OperationRequest
    {
        public int CampaignId { get; set; }
    }
}
