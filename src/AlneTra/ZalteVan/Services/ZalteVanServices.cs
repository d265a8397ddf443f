/*
 * Static front end for the mobile API. Every request goes through one shared MobileApiManager, and
 * most calls show an Acr.UserDialogs loading indicator that is hidden in finally. Login copies the
 * customer's profile and first card balance into the shared Fields store. Most other calls go
 * through the two Post helpers, which turn a null or successful response into a success carrying a
 * caller-supplied message and run optional callbacks. Campaigns, brands, merchants and
 * notifications are cached in static lists after the first non-empty fetch. The parameterless
 * Logout clears the sign-in fields and the notification cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObriLix.Models;
using AlneTra.Models;
using AlneTra.Resources;
using AlneTra.Utility;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace AlneTra.ZalteVan.Services
{
    public class ZalteVanServices
    {
		/// <summary>
		/// Shared by every call here; all values live in device storage, so replacing this instance
		/// loses nothing.
		/// </summary>
		public static ZalteVanFields Fields { get; set; }= new ZalteVanFields();
		/// <summary>
		/// Each Get method returns a cached list as soon as it holds at least one item, so
		/// assigning an empty list forces the next call to fetch again.
		/// </summary>
		public static List<CampaignShortResult> CampaignList { get; set; } = new List<CampaignShortResult>();
		public static List<BrandModel> BrandList { get; set; } = new List<BrandModel>();
		public static List<MerchantShortResult> MerchantList { get; set; } = new List<MerchantShortResult>();
		public static List<MessageLogModel> NotificationList { get; set; } = new List<MessageLogModel>();
		static MobileApiManager _manager;
		/// <summary>
		/// Created on first access and reused for every later request.
		/// </summary>
		static MobileApiManager Manager {
			get {
				if(_manager == null) {
					_manager = new MobileApiManager();
				}
				return _manager;
			}
		}

        /// <summary>
        /// Sends a "type" flag chosen by runtime platform, one value for iOS and another for every
        /// other platform. This call shows no loading indicator. Exceptions are handed to
        /// ExceptionManager, tagged with page "Splash".
        /// </summary>
        public static async Task<OperationResult<string>> GetEntityParameter()
        {
	        OperationResult<string> result = new OperationResult<string>();
	        try
	        {
		        Dictionary<string, object> parameters = new Dictionary<string, object>();
		        parameters["type"] = Device.RuntimePlatform == Device.iOS
			                             ? EntityParameterFlag.UpgradeRequired
			                             : EntityParameterFlag.UpgradeRequiredAndroid;
		        result = await Manager.Get<string>("getEntityParameter", parameters);
	        }
	        catch (Exception e)
	        {
		        return await ExceptionManager.HandleExceptionAsync<string>(e, new Dictionary<string, string>()
		        {
			        { "Page", "Splash" },
			        { "API", "getEntityParameter" }
		        }, "");
	        }

            return result;
        }

        /// <summary>
        /// The request is sent with the device details attached. A null response or a null Result
        /// becomes a failure with the LoginFailed text. Validated == false becomes a failure
        /// carrying the server's message. Only a validated response is written into Fields.
        /// </summary>
        public static async Task<OperationResult<CustomerValidationResponse>> Login(LoginCustomerCriteria loginModel)
		{
			OperationResult<CustomerValidationResponse> result = new OperationResult<CustomerValidationResponse>();
			UserDialogs.Instance.ShowLoading(AlneTra.Resources.AppResources.LoadingMessage, MaskType.None);

            loginModel.Device = new MobileDevice
            {
                ApplicationVersion = Xamarin.Essentials.VersionTracking.CurrentVersion,
                EntityId = 3,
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
				result = await Manager.Post<CustomerValidationResponse>("login", loginModel);

				if (result == null || result.Result == null)
				{
					result = new OperationResult<CustomerValidationResponse>();
					result.IsSuccess = false;
					result.Message = AlneTra.Resources.AppResources.LoginFailed;

					return result;
				}
				if (!result.Result.Validated)
				{
					result.IsSuccess = false;
					result.Message = result?.Result?.Message;

					return result;
				}

				// Only the first balance entry is used. With no entries all three amounts become
				// "0", so values from an earlier login are not shown.
				if (result.Result.Customer.CardBalance != null &&
					result.Result.Customer.CardBalance.Count > 0)
				{
					Fields.TotalAmount = result.Result.Customer.CardBalance[0].TotalAmount;
					Fields.AvailableAmount = result.Result.Customer.CardBalance[0].AvailableAmount;
					Fields.SpentAmount = result.Result.Customer.CardBalance[0].SpentAmount;
				}
				else
				{
					Fields.TotalAmount = "0";
					Fields.AvailableAmount = "0";
					Fields.SpentAmount = "0";
				}

				Fields.Gender = result.Result.Customer.Gender;
				Fields.BirthDate = result.Result.Customer.Birthdate;
				Fields.CardNo = result.Result.Customer.CardNo;
				Fields.CardId = result.Result.Customer.CardId;
				Fields.Name = result.Result.Customer.Name;
				Fields.Surname = result.Result.Customer.Surname;
				Fields.Email = result.Result.Customer.Email;
				Fields.CustomerId = result.Result.Customer.Id;
				// Mobile and Password come from the request, not the response; the Password setter
				// writes to SecureStorage.
				Fields.Mobile = loginModel.Mobile;
				Fields.Password = loginModel.Password;

				return result;
			}
			catch (Exception e)
			{
				return await ExceptionManager.HandleExceptionAsync<CustomerValidationResponse>(e, new Dictionary<string, string>()
				{
					{ "Page", "Login" }
				}, "");
			}
			finally
			{
				UserDialogs.Instance.HideLoading();
			}
		}

		/// <summary>
		/// Server-side logout only; local fields are left untouched. ReferenceNo reads the stored
		/// CustomerId, so this must run before the parameterless Logout() resets that id to 0.
		/// </summary>
		public static async Task<OperationResult> Logout(LogoutCustomerCriteria logoutModel)
		{
			OperationResult result = new OperationResult();
			UserDialogs.Instance.ShowLoading(AlneTra.Resources.AppResources.LoadingMessage, MaskType.None);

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
                Rid = NApp.OneSignalPlayerId,
            };

			try
			{
				result = await Manager.Post("logout", logoutModel);

				// A null response becomes a failure carrying the LoginFailed text.
				if (result == null)
				{
					result = new OperationResult();
					result.IsSuccess = false;
					result.Message = AlneTra.Resources.AppResources.LoginFailed;

					return result;
				}

				return result;
			}
			catch (Exception e)
			{
				return await ExceptionManager.HandleExceptionAsync<CustomerValidationResponse>(e, new Dictionary<string, string>()
				{
					{ "Page", "Logout" }
				}, "");
			}
			finally
			{
				UserDialogs.Instance.HideLoading();
			}
		}

		/// <summary>
		/// The success message is empty, so a successful result carries Message "".
		/// </summary>
		public static async Task<OperationResult> ResendActivation(ReSendCriteria reSendCriteria)
		{
			return await Post("resendActivation", reSendCriteria, "");
		}


		public static async Task<OperationResult> Activation(ValidateSmsCriteria activationCriteria)
		{
			return await Post("validate", activationCriteria, AlneTra.Resources.AppResources.warningActivationInfo, () =>
			{
				// Runs only on success; it stores the number that GetNotifications needs before it
				// will query.
				Fields.Mobile = activationCriteria.MobilePhone;
			});
		}

		public static async Task<OperationResult> ForgotPassword(ForgotPasswordCriteria forgotPasswordCriteria)
		{
			return await Post("forgotpassword", forgotPasswordCriteria, AlneTra.Resources.AppResources.warningForgetPasswordSuccess);
		}

		public static async Task<OperationResult> ChangePassword(ChangePasswordCriteria criteria)
		{
			return await Post("changepassword", criteria, AlneTra.Resources.AppResources.warningPassResetSuccess, () =>
			{
				// Runs only on success, so later Password reads return the new value.
				Fields.Password = criteria.NewPassword.ToString();
			});
		}

		public static async Task<OperationResult> Register(CustomerCriteria customerCriteria)
		{
			return await Post("addCustomer", customerCriteria, AlneTra.Resources.AppResources.warningRegisterSuccess);
		}

		public static async Task<OperationResult> UpdateCustomer(UpdateCustomerCriteria updateCustomerCriteria)
		{
			return await Post("updateCustomer", updateCustomerCriteria, AlneTra.Resources.AppResources.warningAccountInfoSuccess, () =>
			{
                // Only Email is refreshed locally; other updated profile values stay as the last
                // login stored them.
                Fields.Email = updateCustomerCriteria.Email;
			});
		}

		/// <summary>
		/// This and the wrappers below pass an empty success message and no callbacks, so a
		/// successful result has Message "" and the server's Result.
		/// </summary>
		public static async Task<OperationResult<string>> ApprovePreauthorization(ApprovePreAuthCriteria criteria)
		{
			return await Post<string>("approvepreauthorization", criteria, "");
		}

		public static async Task<OperationResult<string>> ExecuteVirtualRuleManager(RuleManagerCriteria criteria)
		{
			return await Post<string>("executevirtualrulemanager", criteria, "");
		}

		public static async Task<OperationResult<IList<TransactionLogListResult>>> GetTransactions(TransactionLogListCriteria criteria)
		{
			return await Post<IList<TransactionLogListResult>>("getTransactions", criteria, "");
		}

		public static async Task<OperationResult<CardBalanceCriteria[]>> GetCustomerBalance(GetBalanceCriteria criteria)
		{
			return await Post<CardBalanceCriteria[]>("getcustomerbalance", criteria, "");
		}

		public static async Task<OperationResult<string>> RateTransaction(RateTransactionCriteria criteria)
		{
			return await Post<string>("rateTransaction", criteria, "");
		}

		public static async Task<OperationResult<string>> SendMail(SendMailModel criteria)
		{
			return await Post<string>("sendMail", criteria, "");
		}

		/// <summary>
		/// Exceptions from the request are not caught here, unlike in the Post helpers. The request
		/// sends the device width and the current language, and each item's string properties are
		/// trimmed before caching.
		/// </summary>
		public static async Task<List<CampaignShortResult>> GetCampaigns()
		{
			if (CampaignList != null && CampaignList.Count > 0)
				return CampaignList;

			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["width"] = NApp.Device.Width;
			parameters["locale"] = NApp.Localization.GetLanguage();

			CampaignList = (await Manager.Get<List<CampaignShortResult>>("getCampaigns", parameters)).Result;

			foreach (var item in CampaignList)
			{
				item.TrimStringProperties();
			}

			return CampaignList;
		}

		public static async Task<List<BrandModel>> GetBrands()
		{
			if (BrandList != null && BrandList.Count > 0)
				return BrandList;

			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["width"] = NApp.Device.Width;
			parameters["locale"] = NApp.Localization.GetLanguage();

			BrandList = (await Manager.Get<List<BrandModel>>("getBrands", parameters)).Result;

			foreach (var item in BrandList)
			{
				item.TrimStringProperties();
			}

			return BrandList;
		}

		public static async Task<List<MerchantShortResult>> GetMerchants()
		{
			if (MerchantList != null && MerchantList.Count > 0)
				return MerchantList;

			// Reset before the request, so if the fetch throws, the cache is left empty and the
			// next call tries again.
			MerchantList = new List<MerchantShortResult>();
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["width"] = NApp.Device.Width;
			parameters["locale"] = NApp.Localization.GetLanguage();

			MerchantList = (await Manager.Get<List<MerchantShortResult>>("getMerchants", parameters)).Result;

			foreach (var item in MerchantList)
			{
				item.TrimStringProperties();
			}


			return MerchantList;
		}

		/// <summary>
		/// Without a stored mobile number, returns a fresh empty list and sends no request.
		/// </summary>
		public static async Task<List<MessageLogModel>> GetNotifications()
		{
			if (NotificationList != null && NotificationList.Count > 0)
				return NotificationList;

            NotificationList = new List<MessageLogModel>();
			if (String.IsNullOrWhiteSpace(Fields.Mobile))
			{
				return NotificationList;
			}

			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["mobile"] = Fields.Mobile;
			parameters["locale"] = NApp.Localization.GetLanguage();

			NotificationList = (await Manager.Get<List<MessageLogModel>>("getNotifications", parameters)).Result;
			foreach (var item in NotificationList)
			{
				item.TrimStringProperties();
			}
            // With no SentDate at all (an empty list, say), the flag and the stored date stay as they are.
            if (!NotificationList.Any(x => x.SentDate != null))
                return NotificationList;
            // Newest SentDate among the notifications that have one.
            var maxAsDate = NotificationList.Where(x => x.SentDate != null).Max(x => x.SentDate.Value);
			// Only raises the flag when a date was recorded before and a newer one arrived.
			// Example: stored T, newest T+2 days, so the flag is set. On the first fetch the
			// stored value is MinValue, so only the date is recorded.
			if(Fields.LastNotification > DateTime.MinValue && Fields.LastNotification < maxAsDate)
			{
				App.isNotified = true;
			}
			// Overwritten with the newest date even when it is older than the stored one.
			Fields.LastNotification = maxAsDate;
            return NotificationList;
		}


		/// <summary>
		/// If onResponseValidation is given, its return value is used as is; successMessage,
		/// onSuccess and onFail are then ignored. A null response counts as success. A failed
		/// response yields a new result that keeps only the server's Message. On an exception,
		/// onException runs first, then ExceptionManager builds the result with the warningError
		/// text.
		/// </summary>
		public static async Task<OperationResult<TResponse>> Post<TResponse>(string path, object criteria, string successMessage, Action onSuccess = null, Func<OperationResult<TResponse>, OperationResult<TResponse>> onResponseValidation = null, Action onFail = null, Action onException = null)
		{
			OperationResult<TResponse> result = new OperationResult<TResponse>();
			UserDialogs.Instance.ShowLoading(AlneTra.Resources.AppResources.LoadingMessage, MaskType.None);

			try
			{
				OperationResult<TResponse> response = await Manager.Post<TResponse>(path, criteria);

				if(onResponseValidation != null)
				{
					return onResponseValidation(response);
				}

				if (response == null || response.IsSuccess)
				{
					// Example: a null response becomes the fresh result, with IsSuccess true,
					// Message = successMessage, and Result left at its default.
					response = response ?? result;
					response.IsSuccess = true;
					response.Message = successMessage;

					if(onSuccess != null) onSuccess();

					return response;
				}


				// A fresh result is returned, so the failed response's Result is not passed back
				// to the caller.
				result.IsSuccess = false;
				result.Message = response?.Message;

				if(onFail != null)
					onFail();

				return result;
			}
			catch (Exception e)
			{
				if (onException != null)
					onException();

				return await ExceptionManager.HandleExceptionAsync<TResponse>(e, new Dictionary<string, string>()
				{
					{ "API", path },
				}, AlneTra.Resources.AppResources.warningError);
			}
			finally
			{
				UserDialogs.Instance.HideLoading();
			}
		}

		/// <summary>
		/// Non-generic counterpart with the same rules: the validation override, null treated as
		/// success, a failure carrying only Message, and callbacks run in the same order.
		/// </summary>
		public static async Task<OperationResult> Post(string path, object criteria, string successMessage, Action onSuccess = null, Func<OperationResult, OperationResult> onResponseValidation = null, Action onFail = null, Action onException = null)
        {
            OperationResult result = new OperationResult();
            UserDialogs.Instance.ShowLoading(AlneTra.Resources.AppResources.LoadingMessage, MaskType.None);

            try
            {
                OperationResult response = await Manager.Post(path, criteria);

                if (onResponseValidation != null)
                {
                    return onResponseValidation(response);
                }

                if (response == null || response.IsSuccess)
                {
                    response = response ?? result;
                    response.IsSuccess = true;
                    response.Message = successMessage;

                    if (onSuccess != null) onSuccess();

                    return response;
                }


                result.IsSuccess = false;
                result.Message = response?.Message;

                if (onFail != null)
                    onFail();

                return result;
            }
            catch (Exception e)
            {
                if (onException != null)
                    onException();

                return await ExceptionManager.HandleExceptionAsync(e, new Dictionary<string, string>()
                {
                    { "API", path },
                }, AlneTra.Resources.AppResources.warningError);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

		/// <summary>
		/// Clears the sign-in fields and the cached notifications. Balance and profile stay stored
		/// until the next login overwrites them.
		/// </summary>
		public static void Logout()
		{
			// 0 matches the getter's default, the same value it returns when nothing is stored.
			Fields.CustomerId = 0;
			Fields.Mobile = "";
			// Setting "" deletes the SecureStorage entry through the Password setter.
			Fields.Password = "";
			// An empty list makes the next GetNotifications refetch; while Mobile is "", it
			// returns empty without a request.
			NotificationList = new List<MessageLogModel>();
		}
    }
}
