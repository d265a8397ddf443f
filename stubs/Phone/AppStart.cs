// Stands in for the app's Android head (002_AlneTra: MainActivity and its Dependency classes):
// the device services the app asks DependencyService for, the choice of project, and the
// server the app talks to. This is the only file of the phone that knows the app's own types.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using AlneTra;
using AlneTra.Dependency;
using Xamarin.Essentials;
using Xamarin.Forms;
using XFThemes;
using XFThemes.Dependencies;

namespace HeadlessPhone
{
    sealed partial class Handset
    {
        static void RegisterAppServices()
        {
            DependencyService.RegisterSingleton<ILocale>(new PhoneLocale());
            DependencyService.RegisterSingleton<INativeServices>(new PhoneNativeServices());
            DependencyService.RegisterSingleton<IActivityRecognitionPermission>(new PhoneActivityRecognitionPermission());
        }

        static void StartApp(string project, string serverUrl)
        {
            NApp.Project = (ProjectName)Enum.Parse(typeof(ProjectName), project, true);
            NApp.Configuration.BaseServiceEndpoint = serverUrl.TrimEnd('/') + "/";
            Application.Current = new App();
            // The project's Startup, run by App's constructor, sets its own server; the app makes
            // its first call only once its first page appears, after this.
            NApp.Configuration.ApiManagerConfiguration.ApiUrl = serverUrl.TrimEnd('/');
        }

        /// <summary>
        /// MainActivity's back key on a modal page that keeps it: the app's modal pages count
        /// themselves in NApp.ModalCount and close on the "Backwards" message.
        /// </summary>
        static void SendBackwards()
        {
            if (NApp.IsModal)
                MessagingCenter.Send(string.Empty, "Backwards");
        }

        /// <summary>The step sensor counts that many more steps.</summary>
        static string Steps(int steps)
        {
            Plugin.DeviceSensors.CrossDeviceSensors.Current.Pedometer.ReportSteps(steps);
            return null;
        }

        /// <summary>The device's language, as Droid/Dependency/Locale.cs gives it.</summary>
        sealed class PhoneLocale : ILocale
        {
            // The language the headless phone is set to.
            const string DeviceLanguage = "en-US";

            public CultureInfo GetCulture()
            {
                var language = NApp.Language;
                // A saved language always wins over the device language.
                return new CultureInfo(string.IsNullOrWhiteSpace(language) ? DeviceLanguage : language);
            }

            public void SetCulture(CultureInfo culture)
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                NApp.Language = culture.Name;
            }
        }

        sealed class PhoneNativeServices : INativeServices
        {
            public void OnThemeChanged(ThemeManager.Themes theme)
            {
            }

            public string GetServiceProvider() => "Headless Mobile";

            public string GetImei() => NApp.Device.UUID;

            public string GetMac() => "02:00:00:00:00:00";

            public void MinimizeApp() => current?.Tell("minimized");
        }

        /// <summary>Motion activity access, granted as on a phone whose user allowed it.</summary>
        sealed class PhoneActivityRecognitionPermission : IActivityRecognitionPermission
        {
            public Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);

            public bool ShouldShowRationale() => false;
        }
    }
}
