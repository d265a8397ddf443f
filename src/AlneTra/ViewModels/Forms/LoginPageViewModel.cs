/*
 * Handles the login screen. It checks the mobile number and password, calls the login service, and
 * then routes either to the main shell or back with an error alert. Skip, sign-up,
 * forgot-password, language and privacy actions are exposed as async commands. These either
 * navigate through the routing service or push modal pages on the current Shell. The page's busy
 * state and the Shell's busy state are switched on and off together around the login call.
 */
using System;
using MvvmHelpers.Interfaces;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Splat;
using AlneTra.Utility;
using Xamarin.Forms.Internals;
using AlneTra.Models;
using AlneTra.Services.Routing;
using AlneTra.Resources;
using AlneTra.Views;
using AlneTra.Views.Registration;
using AlneTra.Views.StaticDocs;
using AlneTra.Carousel.Services;
using Carousel.Models;
using AlneTra.Carousel.Models;
using AlneTra.Carousel.Views;

namespace AlneTra.ViewModels.Forms
{
    [Preserve(AllMembers = true)]
    public class LoginPageViewModel : NebulaBaseViewModel
    {
        #region Fields

        #endregion

        #region Dependency Injection

        /// <summary>
        /// Taken from the constructor, or from Splat's locator when the constructor gets null.
        /// </summary>
        private IRoutingService _navigationService;
        #endregion

        #region Viewmodel

        private string password;

        public string Password
        {
            get { return password; }
            set
            {
                SetProperty(ref password, value);
            }
        }

        private string mobile;

        public string Mobile
        {
            get { return mobile; }
            set
            {
                SetProperty(ref mobile, value);
            }
        }

        public IAsyncCommand<object> LoginCommand { get; set; }
        public IAsyncCommand<object> SkipCommand { get; set; }
        public IAsyncCommand<object> SignUpCommand { get; set; }
        public IAsyncCommand<object> ForgotPasswordCommand { get; set; }
        public IAsyncCommand<object> LanguageCommand { get; set; }
        public IAsyncCommand<object> PrivacyCommand { get; set; }
        /// <summary>
        /// Set only from a login result or by Skip; the navigation branch after login reads it.
        /// </summary>
        public bool IsLoggedIn { get; private set; }


        #endregion

        #region Constructors

        /// <summary>
        /// The parameter lets callers supply a routing service; by default it is resolved from
        /// Splat, which must have one registered.
        /// </summary>
        public LoginPageViewModel(IRoutingService navigationService = null)
        {
            _navigationService = navigationService ?? Splat.Locator.Current.GetService<IRoutingService>();

            LoginCommand = new AsyncCommand<object>(LoginClicked);
            SignUpCommand = new AsyncCommand<object>(SignUpClicked);
            ForgotPasswordCommand = new AsyncCommand<object>(ForgotPasswordClicked);
            LanguageCommand = new AsyncCommand<object>(ChangeLanguage);
            PrivacyCommand = new AsyncCommand<object>(ShowPrivacy);
            SkipCommand = new AsyncCommand<object>(SkipClicked);
        }

        #endregion

        #region Methods


        async Task LoginClicked(object obj)
        {
            IsBusy = true;

            Shell.Current.IsBusy = true;

            // Empty or whitespace input returns without any message, after clearing both busy
            // flags.
            if (string.IsNullOrWhiteSpace(this.mobile) || string.IsNullOrWhiteSpace(this.password))
            {
                Shell.Current.IsBusy = false;
                IsBusy = false;
                return;
            }
            

            // Only the X characters in the localized mask count: a mask like "(XXX) XXX-XXXX"
            // needs exactly 10 digits, so the input "555 123-4567" reduces to "5551234567" and
            // passes.
            string mobileMask = Language["MobileMask"];
            var mobileData = new string(this.mobile.Where(x => char.IsDigit(x)).ToArray());
            var mask = mobileMask.Count(c => c == 'X');

            // A wrong digit count also returns silently, so the user gets no alert for a bad
            // number.
            if (mask != mobileData.Length)
            {
                Shell.Current.IsBusy = false;
                IsBusy = false;
                return;
            }

            try
            {

                // The digits-only form of the number is sent, not the raw text the user typed.
                var loginResult = await CarouselServices.Login(new LoginCustomerCriteria() { Mobile = mobileData, Password = Password });
                this.IsLoggedIn = loginResult.IsSuccess;



            }
            catch (Exception ex)
            {
                // Both the user alert and the exception report happen here; IsLoggedIn keeps its
                // earlier value after a failure.
                await Shell.Current.DisplayAlert(AppResources.warningError, AppResources.LoginFailed, AppResources.Ok);
                await ExceptionManager.HandleExceptionAsync(ex, new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Task","Login API Connection" }
                }, "");
            }

            // Busy flags are cleared before navigating or alerting, on success and failure alike.
            Shell.Current.IsBusy = false;
            IsBusy = false;

            if (IsLoggedIn)
            {
                // The "///" prefix makes this an absolute Shell route, which replaces the
                // navigation stack instead of pushing onto it.
                await _navigationService.NavigateTo("///main/home");
            }
            else
            {
                await Shell.Current.DisplayAlert(null, AppResources.LoginFailed, AppResources.Ok);
            }


        }

        private async Task SkipClicked(object arg)
        {
            IsLoggedIn = false;
            // Reaches the same home route as a successful login, but with IsLoggedIn forced to
            // false.
            await _navigationService.NavigateTo("///main/home");
        }

        async Task SignUpClicked(object obj)
        {
            await Shell.Current.Navigation.PushModalAsync(new SignupPage());
        }

        async Task ForgotPasswordClicked(object obj)
        {
            (obj as Label).BackgroundColor = Color.Transparent;
            await Shell.Current.Navigation.PushModalAsync(new ForgotPasswordPage());


        }

        async Task ChangeLanguage(object obj)
        {
            await NApp.ShowChangeLanguageUI(this);            
        }

        async Task ShowPrivacy(object obj)
        {
            IsBusy = true;

            // Cancel or dismiss returns a value that equals neither option, so nothing is pushed.
            string result = await Shell.Current.DisplayActionSheet(AppResources.Privacy, AppResources.Cancel, null, new string[] { AppResources.TOS, AppResources.GDPR });
            if (result == AppResources.TOS)
            {
                // The displayed title is passed along with a fixed document key, "TOS" or "GDPR".
                await Shell.Current.Navigation.PushModalAsync(new StaticDoc(result,"TOS"));
            }

            if (result == AppResources.GDPR)
            {
                await Shell.Current.Navigation.PushModalAsync(new StaticDoc(result, "GDPR"));
            }

            IsBusy = false;
        }
        #endregion
    }
}
