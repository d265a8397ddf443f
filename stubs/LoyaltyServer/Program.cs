// Stands in for the loyalty back end the app calls: an in-memory ASP.NET Core minimal API that
// answers the mobile web API under "api/services/loyalty/mobile" (each method with and without
// the "2" suffix). What the real back end would send by SMS or e-mail is printed on the console
// and kept in LoyaltyStore.Sent.
//   dotnet run --project stubs/LoyaltyServer -- --urls http://127.0.0.1:5080
// In-process: using var server = LoyaltyServer.Start(); then server.Url, server.Store, server.Sent.

using System.Globalization;
using System.Text.Json;
using Loyalty;

LoyaltyServer.Run(args);

namespace Loyalty
{
    /// <summary>The envelope of every mobile call (HTTP 200 even for business errors).</summary>
    public record Reply(bool IsSuccess, string Message, object Result)
    {
        public static Reply Ok(object result = null, string message = null) => new(true, message, result);
        public static Reply Fail(string message, object result = null) => new(false, message, result);
    }

    /// <summary>Cookies, query parameters and JSON body fields of one call, looked up case-insensitively.</summary>
    public sealed class Args
    {
        readonly Dictionary<string, string> values = new(StringComparer.OrdinalIgnoreCase);

        public Args(IEnumerable<KeyValuePair<string, string>> values = null)
        {
            foreach (var pair in values ?? [])
                this.values[pair.Key] = pair.Value;
        }

        public static async Task<Args> ReadAsync(HttpRequest request)
        {
            var args = new Args(request.Cookies.Concat(request.Query.Select(q => KeyValuePair.Create(q.Key, q.Value.ToString()))));
            if (request.ContentType?.Contains("json", StringComparison.OrdinalIgnoreCase) == true)
            {
                try
                {
                    using var body = await JsonDocument.ParseAsync(request.Body);
                    args.Add(body.RootElement, "");
                }
                catch (JsonException) { }
            }
            return args;
        }

        void Add(JsonElement element, string prefix)
        {
            if (element.ValueKind != JsonValueKind.Object)
                return;
            foreach (var property in element.EnumerateObject())
            {
                var value = property.Value;
                if (value.ValueKind == JsonValueKind.Object)
                    Add(value, prefix + property.Name + ".");
                else if (value.ValueKind != JsonValueKind.Array)
                    values[prefix + property.Name] = value.ValueKind switch
                    {
                        JsonValueKind.String => value.GetString(),
                        JsonValueKind.Null => null,
                        _ => value.GetRawText(),
                    };
            }
        }

        public string Str(string name) => values.TryGetValue(name, out var value) ? value : null;

        public int Int(string name) => int.TryParse(Str(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;

        /// <summary>ISO date; one with an offset is turned into this machine's local time.</summary>
        public DateTime? Date(string name) => DateTimeOffset.TryParse(Str(name), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var d) ? d.LocalDateTime : null;
    }

    public sealed class LoyaltyServer : IDisposable
    {
        const string MobilePath = "/api/services/loyalty/mobile/";

        public WebApplication App { get; }
        public LoyaltyStore Store { get; }
        /// <summary>The base URL the app's ApiUrl is pointed at, e.g. "http://127.0.0.1:41234".</summary>
        public string Url { get; }
        /// <summary>The SMS and e-mails "sent" so far (a copy).</summary>
        public List<SentMessage> Sent { get { lock (Store) return [.. Store.Sent]; } }

        LoyaltyServer(WebApplication app, LoyaltyStore store)
        {
            App = app;
            Store = store;
            Url = app.Urls.First().TrimEnd('/');
        }

        /// <summary>Starts the server on url (port 0 = a free port), logging only warnings.</summary>
        public static LoyaltyServer Start(string url = "http://127.0.0.1:0", string seedPath = null, TextWriter console = null)
        {
            return Create(["--urls", url], seedPath, console ?? Console.Out, quiet: true);
        }

        public static void Run(string[] args)
        {
            if (!args.Any(a => a.StartsWith("--urls", StringComparison.OrdinalIgnoreCase)))
                args = [.. args, "--urls", "http://127.0.0.1:5080"];
            using var server = Create(args, null, Console.Out, quiet: false);
            Console.WriteLine($"Loyalty server listening on {server.Url}");
            server.App.WaitForShutdown();
        }

        static LoyaltyServer Create(string[] args, string seedPath, TextWriter console, bool quiet)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            if (quiet)
                builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            var store = LoyaltyStore.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"), console);

            (string Verb, string Name, Func<Args, Reply> Call)[] methods =
            [
                ("GET", "getEntityParameter", store.GetEntityParameter),
                ("POST", "login", store.Login),
                ("POST", "logout", store.Logout),
                ("POST", "addCustomer", store.AddCustomer),
                ("POST", "resendActivation", store.ResendActivation),
                ("POST", "validate", store.Validate),
                ("POST", "forgotpassword", store.ForgotPassword),
                ("POST", "changepassword", store.ChangePassword),
                ("POST", "updateCustomer", store.UpdateCustomer),
                ("GET", "getCampaigns", store.GetCampaigns),
                ("GET", "getBrands", store.GetBrands),
                ("GET", "getMerchants", store.GetMerchants),
                ("GET", "getNotifications", store.GetNotifications),
                ("POST", "approvepreauthorization", store.ApprovePreauthorization),
                ("POST", "executevirtualrulemanager", store.ExecuteVirtualRuleManager),
                ("POST", "getcustomerbalance", store.GetCustomerBalance),
                ("POST", "getTransactions", store.GetTransactions),
                ("POST", "rateTransaction", store.RateTransaction),
                ("POST", "sendMail", store.SendMail),
                ("POST", "giveCampaignPrize", store.GiveCampaignPrize),
                ("GET", "getCampaignPrizes", store.GetCampaignPrizes),
                ("GET", "getPedometerStats", store.GetPedometerStats),
                ("POST", "updatePedometerStats", store.UpdatePedometerStats),
            ];
            foreach (var (verb, name, call) in methods)
            {
                foreach (var path in new[] { name, name + "2" })
                {
                    app.MapMethods(MobilePath + path, [verb], async (HttpRequest request) =>
                    {
                        var args = await Args.ReadAsync(request);
                        lock (store)
                        {
                            var reply = call(args);
                            // A login opens a session; the app's HTTP client sends its cookie back on each later call.
                            if (reply.Result?.GetType().GetProperty("SessionGuid")?.GetValue(reply.Result) is string session)
                                request.HttpContext.Response.Cookies.Append("SessionGuid", session);
                            return reply;
                        }
                    });
                }
            }
            app.Map(MobilePath + "{**rest}", (string rest) => Reply.Fail("Unknown method: " + rest));

            app.Start();
            return new LoyaltyServer(app, store);
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)App).Dispose();
        }
    }
}
