/*
 * Request model extending OperationRequest with a mobile number, an email address and a
 * MessageType value.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class ForgotPasswordCriteria : OperationRequest
    {
        public string Mobile { get; set; }
        public string Email { get; set; }
        public MessageType MessageType { get; set; }
    }
}
