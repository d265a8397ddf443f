using System;
using Xamarin.Forms.Internals;

namespace AlneTra.Models.History
{
    /// <summary>
    /// One row of the transaction history. TransactionAmount is display text that already
    /// carries its sign and unit; IsCredited tells an earning from a spending.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Transactions
    {
        public string CustomerName { get; set; }

        public string TransactionDescription { get; set; }

        public string Image { get; set; }

        public string TransactionAmount { get; set; }

        public DateTime Date { get; set; }

        public bool IsCredited { get; set; }
    }
}
