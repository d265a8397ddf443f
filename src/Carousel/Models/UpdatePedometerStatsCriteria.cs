/*
 * Request model with a campaign id and a step count for it.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class UpdatePedometerStatsCriteria : OperationRequest
    {
        public int CampaignId { get; set; }
        public int StepCount { get; set; }
    }
}
