/*
 * Request model that extends OperationRequest with string fields for customer id, virtual card
 * number and id, process code and RRN.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class ApprovePreAuthCriteria : OperationRequest
    {
        public string CustomerId { get; set; }
        public string VCardNo { get; set; }
        public string VCardId { get; set; }
        public string ProcessCode { get; set; }
        public string RRN { get; set; }
    }
}
