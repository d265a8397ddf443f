/*
 * Sends GET and POST calls to a configured REST API through Flurl and returns the JSON body as an
 * OperationResult, looping on each call until it succeeds or the user declines to try again. Every
 * public Get or Post builds its request through GetRequestBase, which joins the base URL, the
 * optional shared path and the path, and adds a bearer token from GetToken when login is required.
 * Failures go to HandleNetworkException, which clears the token on a 401, asks the user to retry
 * through a dialog and rethrows on cancel. GET calls also pass through a Polly policy for
 * transient errors, and each pass of a loop runs inside a TinyInsights dependency tracker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using MvvmHelpers;
using AlneTra.Helpers;
using AlneTra.Models;
using AlneTra.Resources;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using TinyInsightsLib;
using Xamarin.Essentials;
using Acr.UserDialogs;
using System.Net.Http;

namespace AlneTra.Utility
{
    public class MobileApiManager
    {
        /// <summary>
        /// Builds a new policy on each call: after the first attempt it retries up to three times,
        /// waiting 2^n seconds, so 2, 4 and 8 seconds, or 14 seconds of waiting over four attempts.
        /// Only exceptions that IsTransientError accepts are retried; any other exception leaves
        /// the policy at once.
        /// </summary>
        private AsyncRetryPolicy BuildRetryPolicy()
        {
            var policy = Policy
                .Handle<Exception>(IsTransientError)
                .WaitAndRetryAsync(3, retryAttempt =>
                {
                    var timeout = TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));
                    Console.WriteLine($"Retry attempt {retryAttempt} to make request. Next try on {timeout.TotalSeconds} seconds.");
                    return timeout;
                });

            return policy;
        }

        /// <summary>
        /// Decides whether the retry policy tries again. Any exception that is not a
        /// FlurlHttpException counts as transient. For a Flurl error, a call that never completed
        /// is retried, a 500 is not, and 408, 502, 503 and 504 are retried. Any other status, or a
        /// missing status, stops retrying, so a 404 returns false and a 503 returns true.
        /// </summary>
        private bool IsTransientError(Exception exception)
        {
            // Starts the no-internet prompt without awaiting it, so the dialog can appear while
            // the policy waits, and its answer has no effect on the result returned here.
            HandleNoInternet().SafeFireAndForget();

            if (exception is FlurlHttpException flurlEx)
            {
                // Establecer conexión falló previamente
                if (!flurlEx.Call.Completed)
                    return true;

                // Error interno no hay posibilidad de recibir un buen resultado pero es justificable
                // Por eso no se ejecuta la politica de reintento
                if (flurlEx.Call.HttpStatus.HasValue)
                {
                    if (flurlEx.Call.HttpStatus.Value == System.Net.HttpStatusCode.InternalServerError)
                        return false;
                }

                // Errores que se pueden reintentar por posibles problemas de conexión
                var statusCodes = new[]
                {
                    System.Net.HttpStatusCode.RequestTimeout,
                    System.Net.HttpStatusCode.BadGateway,
                    System.Net.HttpStatusCode.ServiceUnavailable,
                    System.Net.HttpStatusCode.GatewayTimeout
                };

                if (flurlEx.Call.HttpStatus.HasValue)
                    return statusCodes.Contains(flurlEx.Call.HttpStatus.Value);

                return false;
            }

            return true;
        }

        private MobileApiManagerConfig Config = new MobileApiManagerConfig();

        /// <summary>
        /// Static, so one token is shared by every instance and kept for the life of the process;
        /// it is cleared when the server answers unauthorized, so the next request logs in again.
        /// </summary>
        private static string accessToken = "";

        public MobileApiManager()
        {
            Config = NApp.Configuration.ApiManagerConfiguration;
        }

        /// <summary>
        /// Returns true at once when the device reports internet access, or when NApp.HasInternet
        /// is already true. Otherwise it shows a confirm dialog in a loop: OK checks
        /// NApp.HasInternet again, and Cancel returns false.
        /// </summary>
        private async Task<bool> HandleNoInternet()
        {
            // Evaluar si el dispositivo tiene capacidades de internet habilitadas
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                while (!NApp.HasInternet)
                {
                    if (!await UserDialogs.Instance.ConfirmAsync(AppResources.warningNoInternet, AppResources.warningInfo, AppResources.OKText, AppResources.CancelText))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True means the user pressed OK to try again, and false means Cancel.
        /// </summary>
        private async Task<bool> HandleConnectionError()
        {
            return await UserDialogs.Instance.ConfirmAsync(AppResources.warningConnectionError, AppResources.warningInfo, AppResources.OKText, AppResources.CancelText);
        }

        /// <summary>
        /// Gets current token or authenticates if not
        /// </summary>
        public virtual async Task<string> GetToken()
        {
            if (!Config.AuthRequired)
                return accessToken;

            if (!string.IsNullOrEmpty(accessToken))
                return accessToken;

            while (true)
            {
                using (var tracker = TinyInsights.CreateDependencyTracker(Config.ApiUrl, Config.AuthEndPoint))
                {
                    try
                    {
                        // Flurl's WithTimeout(int) takes seconds, so this is the same limit as the
                        // cancellation source below.
                        var request = Config.ApiUrl.AppendPathSegment(Config.AuthEndPoint).WithTimeout(Config.TimeOut);

                    // Adding headers to authentication post
                    foreach (var header in Config.AuthHeaders)
                        request.Headers.Add(header.Key, header.Value);

                        var source = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(Config.TimeOut));

                        // The body sends the configured user name and password under the field
                        // names the login endpoint reads.
                        var responseBase = await request
                           .PostJsonAsync(new
                           {
                               userNameOrEmailAddress = Config.AuthUserName,
                               password = Config.AuthPassword
                           }, source.Token
                           )
                           .ReceiveJson<LoginResponseRoot>().ConfigureAwait(false);

                    // Login
                    if (responseBase.success)
                            accessToken = responseBase.response.accessToken;

                        return accessToken;
                    }
                    catch (Exception ex)
                    {
                        // Either returns, so the while loop tries the login again, or rethrows
                        // when the user cancels.
                        await HandleNetworkException(tracker, ex);
                    }
                }
            }
        }

        /// <summary>
        /// A 401 clears the cached token, so the next GetRequestBase call logs in again. The dialog
        /// depends on connectivity: with no network it waits for the connection, and otherwise it
        /// asks to retry. A cancel finishes the tracker as failed and rethrows to the caller.
        /// Returning normally lets the caller's loop start a new attempt.
        /// </summary>
        private async Task HandleNetworkException(TinyDependency tracker, Exception ex)
        {
            if (ex is FlurlHttpException authEx && authEx.Call != null && authEx.Call.HttpStatus == System.Net.HttpStatusCode.Unauthorized)
                accessToken = "";

            // When the device reports internet access, every other failure lands in the else
            // branch and shows the connection-error dialog, including errors that are not about
            // the network.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // Existe error grave de logica no reentrar en reintento para seguridad
                if (!await HandleNoInternet())
                {
                    await tracker.Finish(false, ex);

                    throw ex;
                }
            }
            else
            {
                if (!await HandleConnectionError())
                {
                    await tracker.Finish(false, ex);

                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds ApiUrl/SharedPath/path when a shared path is set, adding a keep-alive header, and
        /// ApiUrl/path otherwise. The timeout is given in seconds in both branches.
        /// </summary>
        private async Task<IFlurlRequest> GetRequestBase(string path)
        {
            IFlurlRequest request;

            if (!string.IsNullOrEmpty(Config.SharedPath))
                request = Config.ApiUrl.AppendPathSegment(Config.SharedPath).AppendPathSegment(path).WithHeader("Connection", "keep-alive").WithTimeout(Config.TimeOut);
            else
                request = Config.ApiUrl.AppendPathSegment(path).WithTimeout(Config.TimeOut);

            // GetToken may log in here. If the user cancels that login, its exception reaches the
            // caller's catch, which runs HandleNetworkException and shows a second dialog.
            if (Config.AuthRequired)
            {
                var token = await GetToken();
                request = request.WithOAuthBearerToken(token);
            }

            return request;
        }

        /// <summary>
        /// The same request object is sent again on each retry attempt of the policy.
        /// </summary>
        public async Task<T> WGetJsonAsync<T>(IFlurlRequest request)
        {
            var response = await BuildRetryPolicy()
                .ExecuteAsync(() => request.GetJsonAsync<T>());

            return response;
        }

        /// <summary>
        /// Each pass of the loop calls GetRequestBase again, so a token cleared after a 401 is
        /// fetched before the next attempt.
        /// </summary>
        public async Task<OperationResult<TResponse>> Get<TResponse>(string path, Dictionary<string, object> queryParameters)
        {
            while (true)
            {
                using (var tracker = TinyInsights.CreateDependencyTracker(Config.ApiUrl, path))
                {
                    try
                    {
                        var request = await GetRequestBase(path);

                        if (queryParameters != null)
                        {
                            foreach (var key in queryParameters.Keys)
                                request.SetQueryParam(key, queryParameters[key]);
                        }

                        // The defaults are set after the caller's parameters, so a default
                        // replaces a caller value with the same key.
                        var requestParameters = OperationRequest.GetDefaultParameters();

                        foreach (var keyParam in requestParameters)
                            request.SetQueryParam(keyParam.Key, keyParam.Value);

                        return await this.WGetJsonAsync<OperationResult<TResponse>>(request.WithTimeout(Config.TimeOut));
                    }
                    catch (Exception ex) 
                    {
                        await HandleNetworkException(tracker, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the raw response body as text, using the same retry policy as WGetJsonAsync.
        /// </summary>
        public async Task<string> WGetStringAsync<T>(IFlurlRequest request)
        {
            var response = await BuildRetryPolicy()
                .ExecuteAsync(() => request.GetStringAsync());

            return response;
        }

        /// <summary>
        /// Works the same way as the generic Get, but reads the body into a plain OperationResult.
        /// </summary>
        public async Task<OperationResult> Get(string path, Dictionary<string, object> queryParameters)
        {
            while (true)
            {
                using (var tracker = TinyInsights.CreateDependencyTracker(Config.ApiUrl, path))
                {
                    try
                    {
                        var request = await GetRequestBase(path);

                        if (queryParameters != null)
                        {
                            foreach (var key in queryParameters.Keys)
                                request.SetQueryParam(key, queryParameters[key]);
                        }

                        var requestParameters = OperationRequest.GetDefaultParameters();

                        foreach (var keyParam in requestParameters)
                            request.SetQueryParam(keyParam.Key, keyParam.Value);

                        return await this.WGetJsonAsync<OperationResult>(request.WithTimeout(Config.TimeOut));
                    }
                    catch(Exception ex)
                    {
                        await HandleNetworkException(tracker, ex);
                    }
                }
            }
        }

        /// <summary>
        /// A post is sent once and not retried automatically, since the server may already have
        /// handled it before a 502 or 504.
        /// </summary>
        public async Task<T> WPostReceiveJsonAsync<T>(IFlurlRequest request, object model)
        {
            var response = await request.PostJsonAsync(model).ReceiveJson<T>();

            return response;
        }

        /// <summary>
        /// A failed post is sent again only after the user confirms the dialog in
        /// HandleNetworkException.
        /// </summary>
        public async Task<OperationResult<TResponse>> Post<TResponse>(string path, object model)
        {
            while (true)
            {
                using (var tracker = TinyInsights.CreateDependencyTracker(Config.ApiUrl, path))
                {
                    try
                    {
                        var request = await GetRequestBase(path);

                        return await this.WPostReceiveJsonAsync<OperationResult<TResponse>>(request.WithTimeout(Config.TimeOut), model);
                    }
                    catch (Exception ex)
                    {
                        await HandleNetworkException(tracker, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as the generic Post, but reads the body into a plain OperationResult.
        /// </summary>
        public async Task<OperationResult> Post(string path, object model)
        {
            while (true)
            {
                using (var tracker = TinyInsights.CreateDependencyTracker(Config.ApiUrl, path))
                {
                    try
                    {
                        var request = await GetRequestBase(path);

                        return await this.WPostReceiveJsonAsync<OperationResult>(request.WithTimeout(Config.TimeOut), model);
                    }
                    catch (Exception ex)
                    {
                        await HandleNetworkException(tracker, ex);

                    }
                }
            }
        }
    }
}
