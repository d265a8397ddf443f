/*
 * Request model with a mobile phone, a confirmation code, a terminal number and a reference
 * number, all strings.
 */
using AlneTra.Models;

namespace Carousel.Models
{
    public class ValidateSmsCriteria : OperationRequest
    {
        public string MobilePhone { get; set; }
        public string ConfirmCode { get; set; }
        public string TerminalNo { get; set; }
        public string ReferenceNo { get; set; }
    }
}
