/*
 * Wraps Flurl HTTP calls to one service base URL, with optional bearer-token authentication, a
 * retry path for lost connectivity and TinyInsights dependency tracking. Get and Post first call
 * GetToken. GetToken returns an empty string when RequireAuth is off; otherwise it reuses the
 * cached login response or posts the credentials to api/TokenAuth/Authenticate. Each method then
 * runs a loop in which most FlurlHttpExceptions go to HandleNoInternet, which can hold on a retry
 * dialog and send the loop round again; any other failure is recorded on that attempt's tracker
 * and rethrown. When auth is required but no token was obtained, no request is sent and an empty
 * result comes back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Flurl;
using Flurl.Http;
using Flurl.Http.Content;
using AlneTra;
using AlneTra.Helpers;
using AlneTra.Models;
using AlneTra.Resources;
using Newtonsoft.Json;
using TinyInsightsLib;
using Xamarin.Essentials;

namespace AlneTra.Helpers
{
    public class ServiceManager
    {
        internal string ServiceUrl { get; set; }
        internal bool ReqOpResult = false;
        /// <summary>
        /// When false, GetToken returns an empty string and the Get methods and Post&lt;TRequest,
        /// TResponse&gt; send no Authorization header; this class never sets it, so callers must
        /// turn it on before the first request.
        /// </summary>
        internal bool RequireAuth = false;
        internal readonly string userName;
        internal readonly string password;

        // Varsayıdılanlar mobil servisperi geçmek için settigsten geliyor
        internal readonly int timeOut = 60;
        /// <summary>
        /// A null or non-positive value sends no Abp.TenantId header during authentication; 0 and
        /// null both take the plain Authenticate call.
        /// </summary>
        internal readonly int? tenantId = 0;


        /// <summary>
        /// Holds the last successful login so GetToken can reuse its access token; a failed login
        /// leaves the earlier value in place.
        /// </summary>
        LoginResponseRoot LoginResponseRoot { get; set; }
        LoginResponse LoginResponse => LoginResponseRoot?.response;

        /// <summary>
        /// The timeout defaults to 10 seconds here, overriding the field's 60; the parameterless
        /// constructor keeps 60 and tenant 0 and leaves the URL and credentials unset.
        /// </summary>
        public ServiceManager(string url, string userName, string password, int? tenantId = null, int timeOut = 10)
        {
            this.ServiceUrl = url;
            this.userName = userName;
            this.password = password;
            this.tenantId = tenantId;
            this.timeOut = timeOut;
        }

        public ServiceManager()
        {


        }

        /// <summary>
        /// A failure counts as recoverable only when the call had not completed and the device
        /// reports no internet access; any other Flurl failure returns false, so the caller
        /// rethrows.
        /// </summary>
        async Task<bool> HandleNoInternet(FlurlHttpException ex)
        {
            //Eğer sunucuya gidilme başlamışsa internet adaptörü gitmiştir
            ///Eğer sunucya giden bir istek başlamışsa o sırada internet gitmişse otom,atik retry yapıyor, biz de uyarıp retru etmek için loop'a sokuyoruz
            if (ex.Call.Completed == false && Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // If NApp.HasInternet is already true, no dialog is shown and true is returned at
                // once; otherwise the dialog repeats until connectivity returns or the user
                // cancels.
                while (NApp.HasInternet == false)
                {
                    ///Kullanıcıya internet probleminden bahsedip ya tekrar dene ya da cancel dir
                    bool answer = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(AppResources.warningNoInternet, AppResources.warningInfo, AppResources.OKText, AppResources.CancelText);
                    if (answer == false)
                    {
                        ///Cancel basılırsa, işlemi girdiği for loop üzerinden hata fırlatarak çıkarıyor
                        return false;
                    }
                }
                return true;
            }
            // Returns true only when connectivity came back after the dialog; otherwise callers
            // rethrow the exception.
            return false;
        }





        /// <summary>
        /// Returns always. If you cannot authorize, return Null
        /// </summary>
        /// <returns></returns>
        public virtual async Task<String> GetToken()
        {
            // With auth off, the empty string tells callers to send requests without a bearer
            // header.
            if (!RequireAuth)
                return "";

            // A cached token is reused with no network call, and only the next successful
            // Authenticate response replaces it.
            var token = LoginResponse?.accessToken;
            if (!String.IsNullOrEmpty(token))
                return token;

            while (true)
            {
                // Each attempt creates its own tracker, which is disposed at the end of every pass
                // through the loop, including a pass ended by continue.
                using var tracker = TinyInsights.CreateDependencyTracker(ServiceUrl, $"/api/TokenAuth/Authenticate");
                try
                {
                    // For example, tenantId 5 adds the header Abp.TenantId: 5, while null and 0
                    // both go to the request without the header.
                    if ((tenantId ?? 0) > 0)
                    {
                        var resp = await ServiceUrl.AppendPathSegment("api").AppendPathSegment("TokenAuth").AppendPathSegment("Authenticate").WithHeader("Abp.TenantId", tenantId).PostJsonAsync(new
                        {
                            usernameOrEmailAddress = userName,
                            password = password
                        }).ReceiveJson<LoginResponseRoot>().ConfigureAwait(false);
                        // A response with success false is not stored, so the token read below
                        // stays null or empty and callers skip their request.
                        if (resp.success)
                        {
                            LoginResponseRoot = resp;
                        }
                    }
                    else
                    {
                        var resp2 = await ServiceUrl.AppendPathSegment("api").AppendPathSegment("TokenAuth").AppendPathSegment("Authenticate").PostJsonAsync(new
                        {
                            usernameOrEmailAddress = userName,
                            password = password
                        }).ReceiveJson<LoginResponseRoot>();
                        if (resp2.success)
                        {
                            LoginResponseRoot = resp2;
                        }

                    }
                    
                    token = LoginResponse?.accessToken;
                    break;

                }
                catch (FlurlHttpException ex)
                {


                    //eğer internet gidiş verirse tekrar dene
                    if (await HandleNoInternet(ex))
                        //Yukarı bir üstteki while döngüsüne devam etmek için:
                        continue;
                    else
                    //Normal akış
                    {
                        await tracker.Finish(false, ex);
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    await tracker.Finish(false, ex);
                    throw ex;
                }
            }
            return token;
        }


        public async Task Logout()
        {

            // Logout reads the cached token directly instead of calling GetToken, so with no
            // earlier login nothing is sent and the loop exits at once.
            var token = LoginResponse?.accessToken;

            // The 5-second window starts before the first attempt and is shared by retries, so
            // time spent in the no-internet dialog counts toward it and a late retry starts with a
            // token that is already cancelled.
            var source = new System.Threading.CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(5));
            System.Threading.CancellationToken cancellationTokenForTimeout = source.Token;

            while (true)
            {
                if (!String.IsNullOrEmpty(token))
                {
                    using var tracker = TinyInsights.CreateDependencyTracker(ServiceUrl, $"/api/TokenAuth/LogOut");
                    try
                    {

                        // The response text is discarded, because reaching the break is all that
                        // matters here.
                        var resp = await ServiceUrl.AppendPathSegment("api").AppendPathSegment("TokenAuth").AppendPathSegment("LogOut").WithOAuthBearerToken(token).WithTimeout(timeOut).GetStringAsync(cancellationTokenForTimeout).ConfigureAwait(false);

                        break;

                    }
                    catch (FlurlHttpException ex)
                    {


                        //eğer internet gidiş verirse tekrar dene
                        if (await HandleNoInternet(ex))
                            //Yukarı bir üstteki while döngüsüne devam etmek için:
                            continue;
                        else
                        //Normal akış
                        {
                            await tracker.Finish(false, ex);
                            throw ex;
                        }
                    }
                    catch (Exception ex)
                    {
                        await tracker.Finish(false, ex);
                        throw ex;
                    }
                }
                else
                    break;
            }

        }

        /// <summary>
        /// Sends the bearer token when RequireAuth is on. With auth on and no token no request is
        /// made and null is returned.
        /// </summary>
        public async Task<string> Get(string path, Dictionary<string, object> queryParameters)
        {


            // GetToken runs once before the loop, so a retry after lost connectivity reuses the
            // same token instead of logging in again.
            var token = await GetToken();

            while (true)
            {
                using var tracker = TinyInsights.CreateDependencyTracker(ServiceUrl, path);
                try
                {

                    // With auth required and no token, the request is skipped and the loop breaks,
                    // which leads to the null at the end.
                    if (!RequireAuth || !String.IsNullOrEmpty(token))
                    {
                        var query = ServiceUrl.AppendPathSegment(path).WithTimeout(timeOut);
                        if (RequireAuth)
                            query = query.WithOAuthBearerToken(token);
                        if (queryParameters != null)
                        {
                            // SetQueryParam changes the request's URL in place, so its return
                            // value need not be kept; path "api/items" with {page: 2} requests
                            // <ServiceUrl>/api/items?page=2.
                            foreach (var item in queryParameters.Keys)
                            {
                                query.SetQueryParam(item, queryParameters[item]);
                            }
                        }

                        var resp = await query.GetStringAsync().ConfigureAwait(false);
                        return resp;
                    }
                    break;

                }
                catch (FlurlHttpException ex)
                {


                    //eğer internet gidiş verirse tekrar dene
                    if (await HandleNoInternet(ex))
                        //Yukarı bir üstteki while döngüsüne devam etmek için:
                        continue;
                    else
                    //Normal akış
                    {
                        await tracker.Finish(false, ex);
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    await tracker.Finish(false, ex);
                    throw ex;
                }
            }
            return null;


        }

        public async Task<TResponse> Get<TResponse>(string path, Dictionary<string, object> queryParameters) where TResponse : new()
        {
            // Starts from a new TResponse, which is returned unchanged when auth is required and
            // there is no token.
            TResponse response = new TResponse();

            var token = await GetToken();

            while (true)
            {
                using var tracker = TinyInsights.CreateDependencyTracker(ServiceUrl, path);
                try
                {
                    if (!RequireAuth || !String.IsNullOrEmpty(token))
                    {
                        var query = ServiceUrl.AppendPathSegment(path).WithTimeout(timeOut);
                        if (RequireAuth)
                            query = query.WithOAuthBearerToken(token);
                        if (queryParameters != null)
                        {
                            foreach (var item in queryParameters.Keys)
                            {
                                query.SetQueryParam(item, queryParameters[item]);
                            }
                        }

                        // The body is read as a WebApiResult wrapper and only its Result is kept,
                        // so a wrapper whose Result is null returns null instead of the default
                        // instance.
                        var resp = await query.GetJsonAsync<WebApiResult<TResponse>>().ConfigureAwait(false);

                        response = resp.Result;
                        break;
                    }
                    break;

                }
                catch (FlurlHttpException ex)
                {


                    //eğer internet gidiş verirse tekrar dene
                    if (await HandleNoInternet(ex))
                        //Yukarı bir üstteki while döngüsüne devam etmek için:
                        continue;
                    else
                    //Normal akış
                    {
                        await tracker.Finish(false, ex);
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    await tracker.Finish(false, ex);
                    throw ex;
                }
            }
            return response;

        }

        public async Task<TResponse> Post<TRequest, TResponse>(string path, TRequest model)
        {
            // Stays at the default, which is null for reference types, when no request is sent.
            TResponse response = default(TResponse);
            var token = await GetToken();

            while (true)
            {
                using var tracker = TinyInsights.CreateDependencyTracker(ServiceUrl, path);
                try
                {
                    if (!RequireAuth || !String.IsNullOrEmpty(token))
                    {
                        var request = ServiceUrl.AppendPathSegment(path).WithTimeout(timeOut);
                        if (RequireAuth)
                            request = request.WithOAuthBearerToken(token);

                        // When TResponse is string, the raw body text is returned; any other type
                        // is parsed from the same text with Newtonsoft.Json.
                        if (typeof(TResponse) == typeof(String))
                        {
                            response = (TResponse)(object)await request.PostJsonAsync(model).ReceiveString().ConfigureAwait(false);
                        }
                        else
                        {
                            response = JsonConvert.DeserializeObject<TResponse>(await request.PostJsonAsync(model).ReceiveString().ConfigureAwait(false));
                        }


                        break;
                    }
                    break;

                }
                catch (FlurlHttpException ex)
                {


                    //eğer internet gidiş verirse tekrar dene
                    if (await HandleNoInternet(ex))
                        //Yukarı bir üstteki while döngüsüne devam etmek için:
                        continue;
                    else
                    //Normal akış
                    {
                        await tracker.Finish(false, ex);
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    await tracker.Finish(false, ex);
                    throw ex;
                }
            }
            return response;

        }

        /// <summary>
        /// Errors here are tracked and then rethrown to the caller.
        /// </summary>
        public async Task Post<TRequest>(string path, TRequest model)
        {
            var token = await GetToken();

            while (true)
            {
                // This method has no HandleNoInternet retry, so a lost connection goes straight to
                // the tracker and then to the caller.
                using var tracker = TinyInsights.CreateDependencyTracker(ServiceUrl, path);
                try
                {
                    if (!RequireAuth || !String.IsNullOrEmpty(token))
                    {
                        var request = ServiceUrl.AppendPathSegment(path).WithOAuthBearerToken(token).WithTimeout(timeOut);

                        await request.PostJsonAsync(model).ConfigureAwait(false);
                    }
                    break;

                }
                catch (Exception ex2)
                {
                    await tracker.Finish(false, ex2);
                    // A bare throw rethrows with the original stack trace.
                    throw;
                }
            }

        }
    }
}
