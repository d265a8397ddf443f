using AlneTra.Models;
using System;

namespace Carousel.Models
{
    /// <summary>
    /// Sign-up of a new customer. Mobile holds digits only; Gender, city and county may be left
    /// out.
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
        public string InvitationCode { get; set; }
        public DateTime? BirthDate { get; set; }
        public int? Gender { get; set; }
        public int? CityId { get; set; }
        public int? CountyId { get; set; }
    }
}
