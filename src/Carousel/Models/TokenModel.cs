/*
 * Password-grant token request fields, each with a default, so a new instance can be posted
 * unchanged.
 */
using Newtonsoft.Json;

namespace Carousel.Models
{
    public class TokenModel
    {
        public string grant_type { get; set; } = "password";
        public string userName { get; set; } = "mobileapi@loyalty.example";
        public string password { get; set; } = "<API_PASSWORD>";
        public string culture { get; set; } = "tr";
        public string apptype { get; set; } = "2";
    }
}
