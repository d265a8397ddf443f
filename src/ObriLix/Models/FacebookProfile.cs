using Newtonsoft.Json;

namespace ObriLix.Models
{
    /// <summary>
    /// The user's profile as the Graph API returns it.
    /// </summary>
    public class FacebookProfile
    {
        [JsonProperty("age_range")]
        public AgeRange AgeRange { get; set; }

        public Picture Picture { get; set; }
    }
}
