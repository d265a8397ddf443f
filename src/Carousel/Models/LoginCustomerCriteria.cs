/*
 * Request model with a mobile number, a password and a MobileDevice description.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class LoginCustomerCriteria : OperationRequest
    {
        public string Mobile { get; set; }
        public string Password { get; set; }
        public MobileDevice Device { get; set; }
    }
}
