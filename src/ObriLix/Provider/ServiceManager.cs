/*
 * Obtains a bearer token from the service's token endpoint and fetches a Facebook Graph profile.
 * GetToken posts the TokenModel fields as a form and keeps the returned token in a static field
 * shared by all instances. Later calls return that cached value without contacting the server. Any
 * failure leaves the cache empty, so the next call tries again. Each request uses a new HttpClient
 * with a 60-second timeout.
 */
using ObriLix.Models;
using AlneTra.Helpers;
using AlneTra.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ObriLix.Provider
{
    public class ServiceManager : AlneTra.Helpers.ServiceManager
    {
        internal bool ReqOpResult;
        /// <summary>
        /// Token cache shared across the whole process; an empty value means no token yet, which
        /// makes GetToken request one.
        /// </summary>
        private static string access_token = "";
        private readonly int timeOut = 60;

        public ServiceManager()
        {
            // Base address for requests. GetToken appends "token" by plain concatenation, so any
            // separator must already be part of this value.
            ServiceUrl = AlneTra.NApp.Configuration.BaseServiceEndpoint;
        }

        /// <summary>
        /// Creates a new client on every call, with the timeout set and no default headers, so
        /// headers added for one request never carry over to another.
        /// </summary>
        private HttpClient GetClient()
        {
            HttpClient _httpClient = new HttpClient();
            _httpClient.Timeout = TimeSpan.FromSeconds(timeOut);
            _httpClient.DefaultRequestHeaders.Clear();
            return _httpClient;
        }

        public override async Task<string> GetToken()
        {
            // When the base class reports that no authentication is needed, the method returns an
            // empty token and caches nothing.
            if (!RequireAuth)
            {
                return "";
            }

            if (string.IsNullOrEmpty(access_token))
            {
                try
                {
                    var _tokenModel = new TokenModel();
                    var httpClient = GetClient();
                    httpClient.DefaultRequestHeaders.Add("Accept", "application/x-www-form-urlencoded");
                    var _content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("grant_type", _tokenModel.grant_type),
                        new KeyValuePair<string, string>("userName", _tokenModel.userName),
                        new KeyValuePair<string, string>("password", _tokenModel.password),
                        new KeyValuePair<string, string>("culture", _tokenModel.culture),
                        new KeyValuePair<string, string>("apptype", _tokenModel.apptype)
                    });

                    var _response = await httpClient.PostAsync(ServiceUrl + "token", _content);

                    if (_response != null)
                    {
                        switch (_response.StatusCode)
                        {
                            // Covers a 408 status sent by the server. A timeout on the client side
                            // throws from PostAsync instead and ends up in the catch block.
                            case System.Net.HttpStatusCode.RequestTimeout:
                                ExceptionManager.HandleWarning(
                                    "TimeOut",
                                    new Dictionary<string, string>
                                    {
                                        {"Task", "GetToken API Connection"},
                                        {"TimeOut", timeOut.ToString()},
                                        {"Issue", "TimeOut Occoured"}
                                    });

                                access_token = "";
                                break;
                            case System.Net.HttpStatusCode.OK:
                                // Stores the token from the JSON body. A missing access_token
                                // leaves the cache null, which IsNullOrEmpty treats as empty, so
                                // the next call fetches again.
                                var _tokenResponseModel = JsonConvert.DeserializeObject<TokenResponseModel>(await _response.Content.ReadAsStringAsync());
                                access_token = _tokenResponseModel.access_token;
                                break;
                            default:
                                access_token = "";
                                break;
                        }
                    }
                    else
                        access_token = "";
                }
                catch (Exception _exc)
                {
                    // Network, timeout and JSON errors are logged and reset the cache instead of
                    // propagating, so callers receive an empty string.
                    await ExceptionManager.HandleExceptionAsync(
                        _exc,
                        new Dictionary<string, string>()
                        {
                            { "Task", "GetToken API Connection" }
                        });
                    
                    access_token = "";
                }
            }

            return access_token;
        }

        public async Task<FacebookProfile> GetFacebookProfileAsync(string accessToken)
        {
            // Builds a Graph API request for the listed profile fields, with the token in the
            // query string, and deserializes the response into FacebookProfile. An HTTP error
            // status makes GetStringAsync throw.
            var requestUrl = "https://graph.facebook.com/v2.8/me/?fields=name,picture,work,website,religion,location,locale,link,cover,age_range,birthday,devices,email,first_name,last_name,gender,hometown,is_verified,languages&access_token=" + accessToken;
            return JsonConvert.DeserializeObject<FacebookProfile>(await GetClient().GetStringAsync(requestUrl));
        }
    }
}
