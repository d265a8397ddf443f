/*
 * Filter for listing transaction logs: a start and end date, card, terminal, merchant, STAN, batch
 * and RRN strings, and a flag that leaves void transactions out.
 */
using System;
using AlneTra.Models;

namespace Carousel.Models
{
    public class TransactionLogListCriteria : OperationRequest
    {
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public string CardNo { get; set; }
        public string TerminalNo { get; set; }
        public string MerchantNo { get; set; }
        public string Stan { get; set; }
        public string BatchNo { get; set; }
        public string RRN { get; set; }
        public bool OmitVoidTransactions { get; set; }
    }
}
