/*
 * Request model with a mobile number and an integer account type.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class MessageLogCriteria : OperationRequest
    {
        public string Mobile { get; set; }
        public int AccountType { get; set; }
    }
}
