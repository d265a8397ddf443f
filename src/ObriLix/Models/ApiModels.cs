/*
 * Defines the request and response shapes exchanged with a remote service API. Each criteria class
 * extends OperationRequest with only the fields its operation sends, while TokenModel,
 * TokenResponseModel, TransactionLogListResult, WinBonusResult and F62Field describe what is
 * posted or read back. Newtonsoft.Json attributes bind JSON keys that cannot be written as C#
 * identifiers. TransactionLogListResult doubles as a bindable list item, but raises change
 * notifications only for its expansion state and animation.
 */
using AlneTra.Models;
using Newtonsoft.Json;
using Syncfusion.XForms.Expander;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObriLix.Models
{
    public class ForgotPasswordCriteria : OperationRequest
    {
        public string Mobile { get; set; }
        public string Email { get; set; }
        public MessageType MessageType { get; set; }
    }
    public class GetBalanceCriteria : OperationRequest
    {
    }
    /// <summary>
    /// Pairs the credentials with a MobileDevice record; LogoutCustomerCriteria sends only that
    /// device.
    /// </summary>
    public class LoginCustomerCriteria : OperationRequest
    {
        public string Mobile { get; set; }
        public string Password { get; set; }

        public MobileDevice Device { get; set; }
    }
    public class LogoutCustomerCriteria : OperationRequest
    {
        public MobileDevice Device { get; set; }
    }
    public class MessageLogCriteria : OperationRequest
    {
        public string Mobile { get; set; }
        public int AccountType { get; set; }
    }
    public class RateTransactionCriteria : OperationRequest
    {
        public string CardId { get; set; }
        public string Rate { get; set; }
    }
    public class ReSendCriteria : OperationRequest
    {
        public string MobilePhone { get; set; }
    }
    /// <summary>
    /// Amount is carried as text rather than a number, so any formatting or culture handling is
    /// left to whoever fills it in.
    /// </summary>
    public class RuleManagerCriteria : OperationRequest
    {
        public string CardNo { get; set; }
        public string ProcessCode { get; set; }
        public string MerchantNo { get; set; }
        public string Amount { get; set; }
        public string EntryType { get; set; }
    }
    /// <summary>
    /// Plain property bag with no behaviour; nullable ints and dates mark optional country, city,
    /// brand and terminal activation, and Picture holds raw image bytes.
    /// </summary>
    public class ShopModel
    {
       
            #region ---> Properties

            public int Id { get; set; }
            public int EntityId { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public string Officer { get; set; }
            public string Phone { get; set; }
            public string MobilePhone { get; set; }
            public string Fax { get; set; }
            public string BillingAddress { get; set; }
            public string Address { get; set; }
            public string Street { get; set; }
            public int? CountryId { get; set; }
            public int? CityId { get; set; }
            public string Zip { get; set; }
            public string Email { get; set; }
            public string Coordinates { get; set; }
            public byte[] Picture { get; set; }
            public string TaxNo { get; set; }
            public string TaxOffice { get; set; }       
            public int TimeZoneId { get; set; }
            public int SegmentId { get; set; }
            public int? BrandId { get; set; }
            public string BankAccountNumber { get; set; }
            public DateTime MemberShipDate { get; set; }
            public DateTime? TerminalActivationDate { get; set; }
            public string Custom1 { get; set; }
            public string Custom2 { get; set; }
            public int Flag1 { get; set; }
            public int Status { get; set; }
            public DateTime CreatedDate { get; set; }
            public int CreatedBy { get; set; }
            public string CreatedIp { get; set; }


            #endregion
    }
    /// <summary>
    /// Defaults fill the form fields of an OAuth 2.0 password grant, so a freshly constructed
    /// instance is ready to post; the lower-case names are kept as-is because they double as the
    /// field names sent.
    /// </summary>
    public class TokenModel
    {

        public string grant_type { get; set; } = "password";
        public string userName { get; set; } = "mobileapi@loyalty.example";
        public string password { get; set; } = "YOUR_API_PASSWORD";
        public string culture { get; set; } = "tr";
        public string apptype { get; set; } = "2";
    }

    /// <summary>
    /// expires_in is the token lifetime in seconds as defined by OAuth 2.0, while the JsonProperty
    /// attributes map response keys containing a colon or a leading dot, which are not legal
    /// property names.
    /// </summary>
    public class TokenResponseModel
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public Int32 expires_in { get; set; }
        [JsonProperty("as:client_id")]
        public string client_id { get; set; }
        public string userName { get; set; }
        public string clientIp { get; set; }
        public string role { get; set; }
        public string culture { get; set; }
        [JsonProperty(".refresh")]
        public string refresh { get; set; }
        [JsonProperty(".issued")]
        public string issued { get; set; }
        [JsonProperty(".expires")]
        public string expires { get; set; }
        public string entityCode { get; set; }

    }
    public class TransactionLogListCriteria : OperationRequest
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string CardNo { get; set; }
        public string TerminalNo { get; set; }
        public string MerchantNo { get; set; }
        public string Stan { get; set; }
        public string BatchNo { get; set; }
        public string RRN { get; set; }
        public bool OmitVoidTransactions { get; set; }

    }
    /// <summary>
    /// Bound as an item of an expandable list: IsExpanded and Animation notify the view when set,
    /// while every other property is a plain auto-property whose later changes will not refresh a
    /// bound view.
    /// </summary>
    public class TransactionLogListResult : INotifyPropertyChanged
    {
        bool isExpanded;
        /// <summary>
        /// Public field, so assigning it directly bypasses the Animation setter and raises no
        /// PropertyChanged event.
        /// </summary>
        public AnimationEasing animation;

        public AnimationEasing Animation
        {
            get { return animation; }
            set
            {
                animation = value;
                this.RaisedOnPropertyChanged("Animation");
            }
        }
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                isExpanded = value;
                this.RaisedOnPropertyChanged("IsExpanded");
            }
        }
        public long TransactionId { get; set; }
        public string TransactionDate { get; set; }
        public string Terminal { get; set; }
        public string TerminalNo { get; set; }
        public string MerchantName { get; set; }
        public string MerchantNo { get; set; }
        public string BehalfMerchant { get; set; }
        public string TransactionName { get; set; }
        public string TransactionCode { get; set; }
        public string CardNo { get; set; }
        public string Track2Data { get; set; }
        public double Amount { get; set; }
        public double CBAmount { get; set; }
        public string CurrencyCode { get; set; }
        public long Stan { get; set; }
        public long BatchNo { get; set; }
        public string EntryMode { get; set; }
        public string ApprovalCode { get; set; }
        public string ResponseCode { get; set; }
        public string RRN { get; set; }
        public string IRN { get; set; }
        public string Cashier { get; set; }
        public string ReceiptNo { get; set; }
        public string ReceiptDate { get; set; }
        public string Flags { get; set; }
        public string Status { get; set; }
        public string Products { get; set; }

        public bool IsGain { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Reads the PropertyChanged delegate, checks it for null, then invokes it, so setting a
        /// property with no subscribers does nothing.
        /// </summary>
        public void RaisedOnPropertyChanged(string _PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(_PropertyName));
            }
        }
    }

    public class ValidateSmsCriteria : OperationRequest
    {
        public string MobilePhone { get; set; }
        public string ConfirmCode { get; set; }
        public string TerminalNo { get; set; }
    }
    public class VersionControlModel
    {
        public string Version { get; set; }
        public long? Id { get; set; }
    }
    /// <summary>
    /// The error keys arrive in backing-field form, such as "&lt;ErrorCode&gt;k__BackingField", so
    /// the attributes map them onto the ordinary property names; inputs and queries start as empty
    /// lists rather than null.
    /// </summary>
    public class WinBonusResult
    {
        public List<F62Field> inputs = new List<F62Field>();
        public List<F62Field> queries = new List<F62Field>();
        [JsonProperty("<ErrorCode>k__BackingField")] public string ErrorCode { get; set; }
        [JsonProperty("<ErrorMessage>k__BackingField")] public string ErrorMessage { get; set; }
    }
    public class F62Field
    {
        [JsonProperty("<name>k__BackingField")] public string name { get; set; }
        [JsonProperty("<value>k__BackingField")] public string value { get; set; }

        /// <summary>
        /// Two fields count as equal when their names match, whatever their values, so List methods
        /// such as Contains or Remove on inputs and queries match by name alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            return name.Equals(((F62Field)obj).name);
        }

        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"Field: {name} = {value}";
    }
}
