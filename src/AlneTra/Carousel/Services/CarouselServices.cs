// CarouselServices.cs

using Acr.UserDialogs;
using Carousel.Models;
using Newtonsoft.Json;
using AlneTra;
using AlneTra.Carousel.Models;
using AlneTra.Models;
using AlneTra.Resources;
using AlneTra.Utility;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlneTra.Carousel.Services
{
    /// <summary>
    /// Keeps the signed-in customer's profile, card balance and per-campaign step counts in
    /// Xamarin.Essentials Preferences, keeps the password in SecureStorage, and wraps the app's
    /// mobile API calls as static methods. CarouselFields reads and writes each value directly
    /// against device storage, so nothing is held in memory and values persist across app restarts.
    /// CarouselServices sends requests through one lazily created MobileApiManager, shows a loading
    /// dialog around the login, logout and Post calls, and writes results from login, activation,
    /// password change and profile update back into the shared static Fields. Brand, merchant and
    /// notification lists are cached in static properties and refetched only while empty, while
    /// campaigns are refetched on every call. Logout(criteria) reads the stored customer id, so it
    /// must run before the parameterless Logout() clears it.
    /// </summary>
    public class CarouselFields // Storage Functions
    {
        public string MobileCountryCode => "TUR";
        public string SlotUnit => "Bonus";
        /// <summary>
        /// Amounts are kept as strings in the form they were written, and an unset key reads back
        /// as an empty string.
        /// </summary>
        public string TotalAmount { get => Xamarin.Essentials.Preferences.Get("TotalAmount", ""); set => Xamarin.Essentials.Preferences.Set("TotalAmount", value); }
        public string AvailableAmount { get => Xamarin.Essentials.Preferences.Get("AvailableAmount", ""); set => Xamarin.Essentials.Preferences.Set("AvailableAmount", value); }
        public string SpentAmount { get => Xamarin.Essentials.Preferences.Get("SpentAmount", ""); set => Xamarin.Essentials.Preferences.Set("SpentAmount", value); }
        /// <summary>
        /// Appends a superscript currency tag for HTML display, so an AvailableAmount of "0"
        /// becomes "0&lt;sup&gt;TL&lt;/sup&gt;".
        /// </summary>
        public string BalanceText => AvailableAmount + "<sup>TL</sup>";
        public string TotalText => TotalAmount + "<sup>TL</sup>";
        /// <summary>
        /// Strips every minus sign before adding the tag, so a stored "-25.5" displays as
        /// "25.5&lt;sup&gt;TL&lt;/sup&gt;".
        /// </summary>
        public string SpentText => SpentAmount.Replace("-", "") + "<sup>TL</sup>";
        /// <summary>
        /// The enum is stored as its integer value, and an unset key reads as 0, which is cast back
        /// to Gender.
        /// </summary>
        public Gender Gender { get => (Gender)Xamarin.Essentials.Preferences.Get("Gender", 0); set => Xamarin.Essentials.Preferences.Set("Gender", Convert.ToInt32(value)); }
        /// <summary>
        /// Reads DateTime.MinValue when no birth date has been stored.
        /// </summary>
        public DateTime BirthDate { get => Xamarin.Essentials.Preferences.Get("BirthDate", DateTime.MinValue); set => Xamarin.Essentials.Preferences.Set("BirthDate", value); }
        public string CardNo { get => Xamarin.Essentials.Preferences.Get("CardNo", ""); set => Xamarin.Essentials.Preferences.Set("CardNo", value); }
        /// <summary>
        /// The key is "CardIdint", not "CardId", and CustomerId below follows the same pattern with
        /// "CustomerIdint".
        /// </summary>
        public int CardId { get => Xamarin.Essentials.Preferences.Get("CardIdint", 0); set => Xamarin.Essentials.Preferences.Set("CardIdint", value); }
        public string Name { get => Xamarin.Essentials.Preferences.Get("Name", ""); set => Xamarin.Essentials.Preferences.Set("Name", value); }
        public string Surname { get => Xamarin.Essentials.Preferences.Get("Surname", ""); set => Xamarin.Essentials.Preferences.Set("Surname", value); }
        /// <summary>
        /// With Name and Surname both unset, this yields a single space rather than an empty
        /// string.
        /// </summary>
        public string FullName => Name + " " + Surname;
        public string Email { get => Xamarin.Essentials.Preferences.Get("Email", ""); set => Xamarin.Essentials.Preferences.Set("Email", value); }
        /// <summary>
        /// Returns DateTime.MinValue for a campaign whose steps have never been added.
        /// </summary>
        public DateTime StepsGetDate(string campaignId) { return Xamarin.Essentials.Preferences.Get("stepsdate_" + campaignId, DateTime.MinValue); }
        public void StepsSetDate(string campaignId) { Xamarin.Essentials.Preferences.Set("stepsdate_" + campaignId, DateTime.Now); }
        /// <summary>
        /// Zeroes the counter but leaves the "stepsdate_" timestamp as it was.
        /// </summary>
        public void StepsReset(string campaignId) { Xamarin.Essentials.Preferences.Set("steps_" + campaignId, 0); }
        public int StepsGet(string campaignId) { return Xamarin.Essentials.Preferences.Get("steps_" + campaignId, 0); }
        /// <summary>
        /// Reads the current total, adds the value and stamps the date with local time. For
        /// example, 120 stored steps plus 30 gives 150, and stepsdate_ is set to now.
        /// </summary>
        public void StepsAdd(string campaignId, int value) { Xamarin.Essentials.Preferences.Set("steps_" + campaignId, StepsGet(campaignId) + value); StepsSetDate(campaignId); }
        public int CustomerId { get => Xamarin.Essentials.Preferences.Get("CustomerIdint", 0); set => Xamarin.Essentials.Preferences.Set("CustomerIdint", value); }
        public string Mobile { get => Xamarin.Essentials.Preferences.Get("Mobile", ""); set => Xamarin.Essentials.Preferences.Set("Mobile", value); }
        /// <summary>
        /// Backed by SecureStorage rather than plain Preferences, through the two helpers below.
        /// </summary>
        public string Password { get => SecureGet("Password"); set => SecureSet("Password", value); }
        public string ReferenceCode { get => Xamarin.Essentials.Preferences.Get("ReferenceCode", ""); set => Xamarin.Essentials.Preferences.Set("ReferenceCode", value); }

        /// <summary>
        /// Moves a value left in plain Preferences into SecureStorage the first time it is read,
        /// then returns it. If it is not in Preferences, the value is read from SecureStorage, and
        /// a missing value becomes "".
        /// </summary>
        private static string SecureGet(string key)
        {
            if (Xamarin.Essentials.Preferences.ContainsKey(key))
            {
                // An empty stored string goes through SecureSet too, which removes the key from
                // both stores.
                var stored = Xamarin.Essentials.Preferences.Get(key, "");
                SecureSet(key, stored);
                return stored;
            }
            // Blocks the calling thread until the SecureStorage read completes.
            return Xamarin.Essentials.SecureStorage.GetAsync(key).GetAwaiter().GetResult() ?? "";
        }

        /// <summary>
        /// Always removes any plain Preferences copy first, so the value lives in at most one store
        /// afterwards. An empty or null value deletes the SecureStorage entry instead of writing
        /// it.
        /// </summary>
        private static void SecureSet(string key, string value)
        {
            Xamarin.Essentials.Preferences.Remove(key);
            if (string.IsNullOrEmpty(value))
            {
                Xamarin.Essentials.SecureStorage.Remove(key);
            }
            else
            {
                // Blocks until the SecureStorage write finishes, so a later SecureGet sees the new
                // value.
                Xamarin.Essentials.SecureStorage.SetAsync(key, value).GetAwaiter().GetResult();
            }
        }
    }

    /// <summary>
    /// Static entry points for the mobile API, each building a request body, calling the shared
    /// manager and turning the reply into an OperationResult.
    /// </summary>
    public class CarouselServices
    {
        /// <summary>
        /// One shared instance that every method here reads from and writes to; its values come
        /// from device storage, not from this object.
        /// </summary>
        public static CarouselFields Fields { get; set; } = new CarouselFields();
        private static MobileApiManager _manager;
        /// <summary>
        /// Created on first use and reused by all later calls.
        /// </summary>
        private static MobileApiManager Manager
        {
            get
            {
                if (_manager == null)
                {
                    _manager = new MobileApiManager();
                }
                return _manager;
            }
        }

        /// <summary>
        /// Asks the server for the reCAPTCHA key parameter matching the running platform.
        /// </summary>
        public static async Task<OperationResult<string>> GetEntityParameter()
        {
            var operationResult = new OperationResult<string>();
            try
            {
                var body = new Dictionary<string, object>();
                // Any platform other than iOS gets the Android flag.
                body["type"] = Device.RuntimePlatform == Device.iOS ? global::Carousel.Models.EntityParameterFlag.IosRecaptchaKey : global::Carousel.Models.EntityParameterFlag.AndroidRecaptchaKey;
                operationResult = await Manager.Get<string>($"getEntityParameter2", body);
            }
            catch (Exception ex)
            {
                // Exceptions are passed to ExceptionManager with Splash/getEntityParameter tags,
                // and its result is returned in place of a normal response.
                return await ExceptionManager.HandleExceptionAsync<string>(ex, new Dictionary<string, string> { { "Page", "Splash" },{ "Task", "getEntityParameter" } }, "");
            }
            return operationResult;
        }

        /// <summary>
        /// Posts the login, and on a validated reply copies the customer's balance, profile, mobile
        /// number and password into Fields. The loading dialog is shown first and hidden in
        /// finally, on every exit path.
        /// </summary>
        public static async Task<OperationResult<CustomerValidationResponse>> Login(LoginCustomerCriteria loginModel)
        {
            OperationResult<CustomerValidationResponse> response = new OperationResult<CustomerValidationResponse>();
            UserDialogs.Instance.ShowLoading(AppResources.LoadingMessage, MaskType.Clear);
            // Fills the device block from NApp.Device before sending, overwriting whatever Device
            // the caller set.
            loginModel.Device = new MobileDevice
            {
                ApplicationVersion = Xamarin.Essentials.VersionTracking.CurrentVersion,
                EntityId = 27,
                IMEI = NApp.Device.IMEI,
                Mac = NApp.Device.MAC,
                Model = NApp.Device.ManufacturerModel,
                Operator = NApp.Device.Operator,
                Rid = NApp.OneSignalPlayerId,
                Serial = NApp.Device.UUID,
                SystemName = NApp.Device.OS,
                SystemVersion = NApp.Device.OSVersion
            };
            try
            {
                response = await Manager.Post<CustomerValidationResponse>("login2", loginModel);

                // A null reply is turned into a failed result with the generic login-failed
                // message.
                if (response == null)
                {
                    response = new OperationResult<CustomerValidationResponse>();
                    response.IsSuccess = false;
                    response.Message = AppResources.LoginFailed;
                    return response;
                }

                // An unvalidated reply is returned as a failure carrying the server's own message,
                // and nothing is written to Fields.
                if (!response.Result.Validated)
                {
                    response.IsSuccess = false;
                    response.Message = response?.Result?.Message;
                    return response;
                }

                // Only the first CardBalance entry is used; a null or empty list stores "0" for
                // all three amounts.
                if (response.Result.Customer.CardBalance != null && response.Result.Customer.CardBalance.Count > 0)
                {
                    Fields.TotalAmount = Convert.ToString(response.Result.Customer.CardBalance[0].TotalAmount);
                    Fields.AvailableAmount = Convert.ToString(response.Result.Customer.CardBalance[0].AvailableAmount);
                    // SpentAmount is assigned as-is rather than converted, and SpentText later
                    // removes its minus sign.
                    Fields.SpentAmount = response.Result.Customer.CardBalance[0].SpentAmount;
                }
                else
                {
                    Fields.TotalAmount = "0";
                    Fields.AvailableAmount = "0";
                    Fields.SpentAmount = "0";
                }
                Fields.Gender = response.Result.Customer.Gender;
                Fields.BirthDate = response.Result.Customer.Birthdate;
                Fields.CardNo = response.Result.Customer.CardNo;
                Fields.CardId = response.Result.Customer.CardId;
                Fields.Name = response.Result.Customer.Name;
                Fields.Surname = response.Result.Customer.Surname;
                Fields.Email = response.Result.Customer.Email;
                Fields.CustomerId = response.Result.Customer.Id;
                // The mobile number and password come from the request, not the reply; the
                // password goes to SecureStorage through Fields.Password.
                Fields.Mobile = loginModel.Mobile;
                Fields.Password = loginModel.Password;
                Fields.ReferenceCode = response.Result.Customer.ReferenceCode;
                return response;
            }
            catch (Exception ex)
            {
                // The logged model holds only Mobile and Device, so the password is left out of
                // the exception data.
                return await ExceptionManager.HandleExceptionAsync<CustomerValidationResponse>(ex, new Dictionary<string, string> { { "Page", "Login" }, { "Model", JsonConvert.SerializeObject(new { loginModel.Mobile, loginModel.Device }) } }, "");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Posts the logout with the current device details and the stored CustomerId as
        /// ReferenceNo; it does not clear Fields itself.
        /// </summary>
        public static async Task<OperationResult> Logout(LogoutCustomerCriteria logoutModel)
        {
            OperationResult response = new OperationResult();
            UserDialogs.Instance.ShowLoading(AppResources.LoadingMessage, MaskType.Clear);
            // ReferenceNo reads Fields.CustomerId, which is 0 if the parameterless Logout() has
            // already run.
            logoutModel.Device = new MobileDevice
            {
                EntityId = 3,
                Model = NApp.Device.ManufacturerModel,
                ReferenceNo = Fields.CustomerId,

                SystemName = NApp.Device.OS,
                SystemVersion = NApp.Device.OSVersion,

                Mac = NApp.Device.MAC,
                Serial = NApp.Device.UUID,
                IMEI = NApp.Device.IMEI,
                Operator = NApp.Device.Operator,
                Rid = NApp.OneSignalPlayerId
            };
            try
            {
                response = await Manager.Post($"logout2", logoutModel);
                // A null reply becomes a failure with the login-failed message; any non-null reply
                // is returned unchanged, success or not.
                if (response == null)
                {
                    response = new OperationResult();
                    response.IsSuccess = false;
                    response.Message = AppResources.LoginFailed;
                    return response;
                }
                return response;
            }
            catch (Exception ex)
            {
                return await ExceptionManager.HandleExceptionAsync<CustomerValidationResponse>(ex, new Dictionary<string, string> { { "Page", "Logout" } }, "");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        public static async Task<OperationResult> ResendActivation(ReSendCriteria reSendCriteria)
        {
            // An empty success message means a successful result carries the server's message if
            // it has one, or "" otherwise.
            return await Post($"resendActivation2", reSendCriteria, "");
        }

        public static async Task<OperationResult> Activation(ValidateSmsCriteria activationCriteria)
        {
            // After a successful validation, the mobile number from the request is saved so later
            // calls such as GetNotifications can use it.
            return await Post($"validate2", activationCriteria, AppResources.warningActivationInfo, () =>
            {
                Fields.Mobile = activationCriteria.MobilePhone;
            });
        }

        public static async Task<OperationResult> ForgotPassword(ForgotPasswordCriteria forgotPasswordCriteria)
        {
            return await Post($"forgotpassword2", forgotPasswordCriteria, AppResources.warningForgetPasswordSuccess);
        }

        public static async Task<OperationResult> ChangePassword(ChangePasswordCriteria criteria)
        {
            // The new password is saved only when the server reports success, keeping the stored
            // credential in step with the server.
            return await Post($"changepassword2", criteria, AppResources.warningPassResetSuccess,()=> 
            {
                Fields.Password = criteria.NewPassword.ToString();
            });
        }

        public static async Task<OperationResult> Register(CustomerCriteria customerCriteria)
        {
            // Registration stores nothing locally; Fields is filled later by Login.
            return await Post($"addCustomer2", customerCriteria, AppResources.warningRegisterSuccess);

        }

        public static async Task<OperationResult> UpdateCustomer(UpdateCustomerCriteria updateCustomerCriteria)
        {
            // Only the email is copied into Fields on success, and other updated profile values
            // are not stored.
            return await Post($"updateCustomer2", updateCustomerCriteria, AppResources.warningAccountInfoSuccess, () =>
            {
                Fields.Email = updateCustomerCriteria.Email;
            });
        }

        /// <summary>
        /// The typed Post overload below returns the server's Result, and on success Message is
        /// always the given text, here "".
        /// </summary>
        public static async Task<OperationResult<string>> ApprovePreauthorization(ApprovePreAuthCriteria criteria)
        {
            return await Post<string>($"approvepreauthorization2", criteria, "");
        }

        public static async Task<OperationResult<string>> ExecuteVirtualRuleManager(RuleManagerCriteria criteria)
        {
            return await Post<string>($"executevirtualrulemanager2", criteria, "");
        }

        public static async Task<OperationResult<IList<TransactionLogListResult>>> GetTransactions(TransactionLogListCriteria criteria)
        {
            // The criteria object is posted as the body, and the list comes back in Result.
            return await Post<IList<TransactionLogListResult>>($"getTransactions2", criteria, "");
        }

        public static async Task<OperationResult<CardBalanceCriteria[]>> GetCustomerBalance(GetBalanceCriteria criteria)
        {
            return await Post<CardBalanceCriteria[]>($"getcustomerbalance2", criteria, "");
        }

        public static async Task<OperationResult<string>> RateTransaction(RateTransactionCriteria criteria)
        {
            return await Post<string>($"rateTransaction2", criteria, "");
        }

        public static async Task<OperationResult> GiveCampaignPrize(GiveCampaignPrizeInput criteria)
        {
            return await Post($"giveCampaignPrize", criteria, "");
        }

        public static async Task<OperationResult<string>> SendMail(SendMailModel criteria)
        {
            return await Post<string>($"sendMail2", criteria, "");
        }

        /// <summary>
        /// Replaced on every GetCampaigns call, so it holds the most recent fetch.
        /// </summary>
        public static List<CampaignShortResult> CampaignList { get; set; } = new List<CampaignShortResult>();

        /// <summary>
        /// Fetches campaigns with an empty body on every call, with no cache check, stores them in
        /// CampaignList and trims each item's strings. There is no try block, so exceptions reach
        /// the caller.
        /// </summary>
        public static async Task<List<CampaignShortResult>> GetCampaigns()
        {
            var body = new Dictionary<string, object>();
            CampaignList = (await Manager.Get<List<CampaignShortResult>>($"getCampaigns2", body)).Result;
            foreach (var item in CampaignList)
            {
                item.TrimStringProperties();
            }
            return CampaignList;
        }

        /// <summary>
        /// Sends only the campaign id as a query parameter and returns the manager's result
        /// directly, with no loading dialog.
        /// </summary>
        public static async Task<OperationResult<GetPedometerStatsResponse>> GetPedometerStats(GetPedometerStatsCriteria criteria)
        {
            var body = new Dictionary<string, object>();
            body["campaignId"] = criteria.CampaignId;
            return await Manager.Get<GetPedometerStatsResponse>($"getPedometerStats", body);
        }

        public static async Task<List<MobilePrizeListItem>> GetCampaignPrizes()
        {
            var body = new Dictionary<string, object>();
            // Uses the stored customer id, which is 0 after Logout().
            body["CustomerId"] = Fields.CustomerId;
            return (await Manager.Get<List<MobilePrizeListItem>>($"getCampaignPrizes", body)).Result;
        }

        public static List<BrandModel> BrandList { get; set; } = new List<BrandModel>();

        /// <summary>
        /// Returns the cached list when it has items, and otherwise fetches brands sized to the
        /// device width and in the current language.
        /// </summary>
        public static async Task<List<BrandModel>> GetBrands()
        {
            // An empty cached list counts as not loaded, so a fetch that returned no brands is
            // retried on the next call.
            if (BrandList != null && BrandList.Count > 0)
            {
                return BrandList;
            }
            var body = new Dictionary<string, object>();
            body["width"] = NApp.Device.Width;
            body["locale"] = NApp.Localization.GetLanguage();
            BrandList = (await Manager.Get<List<BrandModel>>($"getBrands2", body)).Result;
            foreach (var item in BrandList)
            {
                item.TrimStringProperties();
            }
            return BrandList;
        }

        public static List<MerchantShortResult> MerchantList { get; set; } = new List<MerchantShortResult>();

        /// <summary>
        /// Same caching rule as GetBrands: a non-empty list is returned without a request.
        /// </summary>
        public static async Task<List<MerchantShortResult>> GetMerchants()
        {
            if (MerchantList != null && MerchantList.Count > 0)
            {
                return MerchantList;
            }
            // Set before the request, so if the request throws, the list is left empty and the
            // next call tries again.
            MerchantList = new List<MerchantShortResult>();
            var body = new Dictionary<string, object>();
            MerchantList = (await Manager.Get<List<MerchantShortResult>>($"getMerchants2", body)).Result;
            foreach (var item in MerchantList)
            {
                item.TrimStringProperties();
            }
            return MerchantList;
        }

        public static List<MessageLogModel> NotificationList { get; set; } = new List<MessageLogModel>();

        /// <summary>
        /// Returns cached notifications for the stored mobile number, fetching only while the list
        /// is empty. Errors are logged, never thrown, and an empty list is returned in their place.
        /// </summary>
        public static async Task<List<MessageLogModel>> GetNotifications()
        {
            if (NotificationList != null && NotificationList.Count > 0)
            {
                return NotificationList;
            }
            // Reset before the request, so a failure or a missing number leaves an empty list
            // rather than stale data.
            NotificationList = new List<MessageLogModel>();
            try
            {
                // Without a stored mobile number there is nothing to query, so the empty list is
                // returned and no request is made.
                if (string.IsNullOrWhiteSpace(Fields.Mobile))
                {
                    return NotificationList;
                }
                Dictionary<string, object> body = new Dictionary<string, object>();
                body["mobile"] = Fields.Mobile;
                OperationResult<List<MessageLogModel>> result = await Manager.Get<List<MessageLogModel>>($"getNotifications2", body);
                if (result == null)
                {
                    return NotificationList;
                }
                // A null Result is replaced by an empty list, so callers never get null from here.
                NotificationList = result.Result ?? new List<MessageLogModel>();
                foreach (var item in NotificationList)
                {
                    item.TrimStringProperties();
                }
            }
            catch (Exception ex)
            {
                // The handler's return value is ignored; the method still returns
                // NotificationList.
                await ExceptionManager.HandleExceptionAsync(ex, new Dictionary<string, string> { { "Task", "GetNotifications" } }, "");
            }
            return NotificationList;
        }

        public static async Task<OperationResult> UpdatePedometerStats(UpdatePedometerStatsCriteria criteria)
        {
            // Uses the account-info success text, which is shown only when the server sends no
            // message of its own.
            return await Post($"updatePedometerStats", criteria, AppResources.warningAccountInfoSuccess);
        }

        /// <summary>
        /// Shared POST wrapper for typed replies: it shows a loading dialog, posts criteria to path
        /// and maps the reply into a new result. A null reply is treated as success. When
        /// onResponseValidation is given, its return value replaces this mapping and onSuccess and
        /// onFail are not called.
        /// </summary>
        public static async Task<OperationResult<TResponse>> Post<TResponse>(string path, object criteria, string successMessage, Action onSuccess = null, Func<OperationResult<TResponse>, OperationResult<TResponse>> onResponseValidation = null, Action onFail = null, Action onException = null)
        {
            OperationResult<TResponse> result = new OperationResult<TResponse>();
            UserDialogs.Instance.ShowLoading(AppResources.LoadingMessage, MaskType.Clear);
            try
            {
                var response = await Manager.Post<TResponse>(path, criteria);
                if (onResponseValidation != null)
                {
                    return onResponseValidation(response);
                }
                else if (response == null || response.IsSuccess)
                {
                    // On success the message is always successMessage; any server message is
                    // dropped here, unlike the untyped overload.
                    result.IsSuccess = true;
                    result.Message = successMessage;
                    // With a null reply, Result keeps its default value.
                    if (response != null)
                        result.Result = response.Result;
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                    return result;
                }
                else
                {
                    result.IsSuccess = false;
                    result.Message = response?.Message;
                    if (onFail != null)
                    {
                        onFail();
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                if (onException != null)
                {
                    // Runs before the exception is logged, including exceptions thrown by
                    // onResponseValidation, onSuccess or onFail.
                    onException();
                }
                return await ExceptionManager.HandleExceptionAsync<TResponse>(ex, new Dictionary<string, string> { { "API", path } }, AppResources.warningError);
            }
            finally
            {
                // Runs on every path, so the dialog from ShowLoading is always dismissed.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Untyped twin of the wrapper above, with the same null-as-success and callback rules.
        /// </summary>
        public static async Task<OperationResult> Post(string path, object criteria, string successMessage, Action onSuccess = null, Func<OperationResult, OperationResult> onResponseValidation = null, Action onFail = null, Action onException = null)
        {
            OperationResult result = new OperationResult();
            UserDialogs.Instance.ShowLoading(AppResources.LoadingMessage, MaskType.Clear);
            try
            {
                var response = await Manager.Post(path, criteria);
                if (onResponseValidation != null)
                {
                    return onResponseValidation(response);
                }
                else if (response == null || response.IsSuccess)
                {
                    result.IsSuccess = true;
                    // A non-blank server message wins over successMessage; for example, a reply
                    // saying "OK" shows "OK" even when a success text was given.
                    result.Message = string.IsNullOrWhiteSpace(response?.Message) ? successMessage : response.Message;
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                    return result;
                }
                else
                {
                    result.IsSuccess = false;
                    result.Message = response?.Message;
                    if (onFail != null)
                    {
                        onFail();
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                if (onException != null)
                {
                    onException();
                }
                // The error text passed here is the generic warningError resource, tagged with the
                // API path.
                return await ExceptionManager.HandleExceptionAsync(ex, new Dictionary<string, string> { { "API", path } }, AppResources.warningError);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Clears the identity and credentials that gate requests, what names the customer and the
        /// cached notifications. Balance, step counters and the other static caches remain. Setting
        /// the password to "" deletes it from SecureStorage.
        /// </summary>
        public static void Logout()
        {
            Fields.CustomerId = 0;
            Fields.CardId = 0;
            Fields.Mobile = "";
            Fields.Password = "";
            Fields.Name = "";
            Fields.Surname = "";
            Fields.CardNo = "";
            // A fresh empty list makes the next GetNotifications call fetch again, because it only
            // requests while the list is empty.
            NotificationList = new List<MessageLogModel>();
        }
    }
}
