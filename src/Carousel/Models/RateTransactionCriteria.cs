/*
 * Request model with a card id and a rating, both passed as strings.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class RateTransactionCriteria : OperationRequest
    {
        public string CardId { get; set; }
        public string Rate { get; set; }
    }
}
