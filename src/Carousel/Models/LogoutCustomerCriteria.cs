/*
 * Request model that adds only a MobileDevice value to OperationRequest.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class LogoutCustomerCriteria : OperationRequest
    {
        public MobileDevice Device { get; set; }
    }
}
