/*
 * Result of validating a customer: a success flag, a message, a session GUID and customer data
 * with per-slot card balances. The constructor creates Customer and an empty CardBalance list up
 * front, so callers can add balances right away without null checks.
 */
using System.Collections.Generic;

namespace ObriLix.Models
{
    public class CardBalance
    {
        public string SlotName { get; set; }
        public string SlotUnit { get; set; }
        public string TotalAmount { get; set; }
        public string SpentAmount { get; set; }
        public string BlockedAmount { get; set; }
        public string AvailableAmount { get; set; }
    }

    public class CustomerValidationResponse
    {
        public CustomerValidationResponse()
        {
            Customer = new CustomerData();
            Customer.CardBalance = new List<CardBalance>();
        }
        public bool Validated { get; set; }
        public string Message { get; set; }
        public string SessionGuid { get; set; }
        public CustomerData Customer { get; set; }
    }
}
