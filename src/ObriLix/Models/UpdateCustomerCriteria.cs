using AlneTra.Models;
using System;

namespace ObriLix.Models
{
    /// <summary>
    /// Update of the signed-in customer's account; every field is sent, changed or not.
    /// </summary>
    public class UpdateCustomerCriteria : OperationRequest
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string MobileCountryCode { get; set; }
        public DateTime BirthDate { get; set; }
        public int Gender { get; set; }
    }
}
