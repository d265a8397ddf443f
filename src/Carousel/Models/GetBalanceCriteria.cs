/*
 * Request type that adds no fields beyond those inherited from OperationRequest.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class GetBalanceCriteria : OperationRequest
    {
    }
}
