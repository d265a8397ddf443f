/*
 * Holds the settings MobileApiManager reads: the base URL and optional shared path, whether to log
 * in and with which credentials, headers and endpoint, and the request timeout in seconds.
 */
using System.Collections.Generic;

namespace AlneTra.Utility
{
    public class MobileApiManagerConfig
    {
        public string ApiUrl { get; set; }

        public string SharedPath { get; set; } = "";

        public bool AuthRequired { get; set; }

        public string AuthUserName { get; set; }

        public string AuthPassword { get; set; }

        public Dictionary<string,object> AuthHeaders { get; set; } = new Dictionary<string, object>();

        public string AuthEndPoint { get; set; } = "/api/TokenAuth/Authenticate";

        public int TimeOut { get; set; }

        public int TenantId { get; set; }
    }
}
