/*
 * Request holding the new password, serialized as an integer under the JSON name newPassword.
 */
using Newtonsoft.Json;
using AlneTra.Models;

namespace ObriLix.Models
{
    public class ChangePasswordCriteria : OperationRequest
    {
        [JsonProperty("newPassword")]
        public int NewPassword { get; set; }
    }
}
