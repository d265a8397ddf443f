using System.Collections.Generic;

namespace AlneTra.Models
{
    /// <summary>
    /// Base of every request criteria sent to the web service; holds the fields all requests share.
    /// </summary>
    public class OperationRequest
    {
        public int CardId { get; set; }

        /// <summary>
        /// Query parameters added to every GET request: the tenant the app belongs to, under the
        /// same key the authentication header uses.
        /// </summary>
        public static IDictionary<string, object> GetDefaultParameters()
        {
            return new Dictionary<string, object>
            {
                { "Abp.TenantId", NApp.Configuration.ApiManagerConfiguration.TenantId }
            };
        }
    }
}
