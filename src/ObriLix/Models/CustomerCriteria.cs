/*
 * Sign-up fields of a new customer on top of OperationRequest's CardId; BirthDate and Gender are
 * not nullable, so unset ones keep their defaults.
 */
using AlneTra.Models;
using System;

namespace ObriLix.Models
{
    /// <summary>
    /// Sign-up of a new customer. Mobile holds digits only.
    /// </summary>
    public class CustomerCriteria : OperationRequest
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string MobileCountryCode { get; set; }
        public string Password { get; set; }
        public string RePassword { get; set; }
        public DateTime BirthDate { get; set; }
        /// <summary>
        /// Left unset it stays 0, which AlneTra.Gender names Invalid.
        /// </summary>
        public int Gender { get; set; }
    }
}
