/*
 * Request model with card number, process code, merchant number, amount and entry type, all passed
 * as strings.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class RuleManagerCriteria : OperationRequest
    {
        public string CardNo { get; set; }
        public string ProcessCode { get; set; }
        public string MerchantNo { get; set; }
        public string Amount { get; set; }
        public string EntryType { get; set; }
    }
}
