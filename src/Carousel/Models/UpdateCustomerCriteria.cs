using AlneTra.Models;

namespace Carousel.Models
{
    /// <summary>
    /// Update of the signed-in customer's account.
    /// </summary>
    public class UpdateCustomerCriteria : OperationRequest
    {
        public string Email { get; set; }
    }
}
