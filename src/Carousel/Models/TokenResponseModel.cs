/*
 * Token endpoint response with the access token, its type, its lifetime in seconds, and user,
 * client, IP, role and culture data. JsonProperty maps the colon- and dot-prefixed JSON keys, such
 * as as:client_id and .expires, which cannot be C# identifiers, onto plain properties. The issue,
 * expiry and refresh values stay strings.
 */
using Newtonsoft.Json;

namespace Carousel.Models
{
    public class TokenResponseModel
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        [JsonProperty("as:client_id")]
        public string client_id { get; set; }
        public string userName { get; set; }
        public string clientIp { get; set; }
        public string role { get; set; }
        public string culture { get; set; }
        [JsonProperty(".refresh")]
        public string refresh { get; set; }
        [JsonProperty(".issued")]
        public string issued { get; set; }
        [JsonProperty(".expires")]
        public string expires { get; set; }
        public string entityCode { get; set; }
    }
}
