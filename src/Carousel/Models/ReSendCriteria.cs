/*
 * Request model that adds only a mobile phone number string.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class ReSendCriteria : OperationRequest
    {
        public string MobilePhone { get; set; }
    }
}
