/*
 * Builds the login payload, which pairs a mobile number and password with details of the device
 * and app, and defines a result type whose defaults report success. The device details are read
 * once into a static MobileDeviceInfo when the class is first used. Every MobileLogin instance
 * therefore returns the same object from MobileDeviceInfo, and device values that change later are
 * not read again.
 */
using Xamarin.Essentials;

namespace AlneTra.Helpers
{
    public class MobileLogin
    {
        private static MobileDeviceInfo _mobileDeviceInfo= new MobileDeviceInfo
        {
            Model = NApp.Device.ManufacturerModel,
            OS = NApp.Device.OS,
            OSVersion = NApp.Device.OSVersion,
            MAC = NApp.Device.MAC,
            Serial = NApp.Device.UUID,
            IMEI = NApp.Device.IMEI,
            Operator = NApp.Device.Operator,
            Rid = NApp.OneSignalPlayerId,
            AppVersion = AppInfo.VersionString
        };
        public MobileLogin(string mobile, string password)
        {
            Mobile = mobile;
            Password = password;

        }
        public string Mobile { get; set; }
        public string Password { get; set; }
        public MobileDeviceInfo MobileDeviceInfo { get => _mobileDeviceInfo;}
    }


    public class MobileLoginResult
    {
        /// <summary>
        /// A new result counts as successful with a fixed success message until a caller sets
        /// IsSuccess to false and replaces Message.
        /// </summary>
        public bool IsSuccess { get; set; } = true;
        public string Message { get; set; } = "İşlem Başarılı";
    }

    public class MobileDeviceInfo
    {
        public string Model { get; set; }
        public string OS { get; set; }
        public string OSVersion { get; set; }
        public string MAC { get; set; }
        public string Serial { get; set; }
        public string IMEI { get; set; }
        public string Operator { get; set; }
        public string Rid { get; set; }
        public string AppVersion { get; set; }
    }
}
