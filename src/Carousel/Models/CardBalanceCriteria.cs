/*
 * Request model extending OperationRequest with a balance slot's name and unit and its total,
 * spent, blocked and available amounts, all held as strings.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class CardBalanceCriteria : OperationRequest
    {
        public string SlotName { get; set; }
        public string SlotUnit { get; set; }
        public string TotalAmount { get; set; }
        public string SpentAmount { get; set; }
        public string BlockedAmount { get; set; }
        public string AvailableAmount { get; set; }
    }
}
