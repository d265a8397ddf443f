/*
 * Settings screen view model that wires each settings entry to its own async handler.
 * Notifications, transaction history, terms and privacy open modal pages, the wallet opens through
 * a Shell route, and logout calls Logout and then returns to login. Init copies the current user's
 * name and mobile number from the shared carousel fields into the profile properties. Most
 * handlers check Shell's busy flag first, so a second tap while a navigation runs is ignored.
 */
namespace AlneTra.ViewModels
{
    using System.Threading.Tasks;
    using MvvmHelpers.Commands;
    using AlneTra.Resources;
    using AlneTra.Views.History;
    using AlneTra.Views.Notification;
    using AlneTra.Views.StaticDocs;
    using Newtonsoft.Json;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using static AlneTra.Carousel.Services.CarouselServices;

    [Preserve(AllMembers = true)]
    public class SettingViewModel : ProfileViewModel
    {
        public SettingViewModel()
        {
            // Assigns the BackButtonCommand declared in this class, not the base one.
            BackButtonCommand = new MvvmHelpers.Commands.AsyncCommand<object>(BackButtonClicked);
            EditProfileCommand = new MvvmHelpers.Commands.AsyncCommand<object>(EditProfileClicked);
            ChangePasswordCommand = new MvvmHelpers.Commands.AsyncCommand<object>(ChangePasswordClicked);
            LinkAccountCommand = new MvvmHelpers.Commands.AsyncCommand<object>(LinkAccountClicked);
            HelpCommand = new MvvmHelpers.Commands.AsyncCommand<object>(HelpClicked);
            TermsCommand = new MvvmHelpers.Commands.AsyncCommand<object>(TermsServiceClicked);
            PolicyCommand = new MvvmHelpers.Commands.AsyncCommand<object>(PrivacyPolicyClicked);
            FAQCommand = new MvvmHelpers.Commands.AsyncCommand<object>(FAQClicked);
            NotificationCommand = new MvvmHelpers.Commands.AsyncCommand<object>(NotificationClicked);
            TransactionHistoryCommand = new MvvmHelpers.Commands.AsyncCommand<object>(TransactionHistoryClicked);
            LogoutCommand = new MvvmHelpers.Commands.AsyncCommand<object>(LogoutClicked);
            WalletCommand = new MvvmHelpers.Commands.AsyncCommand<object>(WalletClicked);
        }

        public void Init()
        {
            ProfileName = Fields.FullName;
            // Email is filled from the mobile number field.
            Email = Fields.Mobile;
        }

        #region [COMMANDS]
        public AsyncCommand<object> WalletCommand { get; set; }

        public AsyncCommand<object> NotificationCommand { get; set; }

        /// <summary>
        /// The new modifier hides NebulaBaseViewModel.BackButtonCommand, so code that holds this
        /// object as the base type still gets the base command, which goes up one Shell level.
        /// </summary>
        public new AsyncCommand<object> BackButtonCommand { get; set; }

        public AsyncCommand<object> EditProfileCommand { get; set; }

        public AsyncCommand<object> ChangePasswordCommand { get; set; }

        public AsyncCommand<object> LinkAccountCommand { get; set; }

        public AsyncCommand<object> HelpCommand { get; set; }

        public AsyncCommand<object> TermsCommand { get; set; }

        public AsyncCommand<object> PolicyCommand { get; set; }

        public AsyncCommand<object> FAQCommand { get; set; }

        public AsyncCommand<object> TransactionHistoryCommand { get; set; }

        public AsyncCommand<object> LogoutCommand { get; set; }
        #endregion

        #region [METHODS]
        private async Task NotificationClicked(object obj)
        {

            // Shell's IsBusy acts as a re-entry guard. It is raised before the modal push and
            // cleared after it completes, so taps during the push do nothing.
            if (!Shell.Current.IsBusy)
            {
                Shell.Current.IsBusy = true;
                var state = Shell.Current.CurrentState;
                await Shell.Current.Navigation.PushModalAsync(new SocialNotificationPage());
                Shell.Current.IsBusy = false;
            }

        }

        private async Task LogoutClicked(object obj)
        {

            if (!Shell.Current.IsBusy)
            {
                Shell.Current.IsBusy = true;
                // Logout runs synchronously before navigation, and the double-slash route makes
                // LoginPage the absolute root, replacing the settings stack.
                Logout();
                await Shell.Current.GoToAsync("//LoginPage");
                Shell.Current.IsBusy = false;
            }

        }
        private async Task WalletClicked(object obj)
        {
            if (!Shell.Current.IsBusy)
            {
                // This handler only checks the busy flag and never raises it; the relative route
                // pushes WalletPage onto the current stack with animation.
                await Shell.Current.GoToAsync($"WalletPage", true);
            }
        }

        private async Task TransactionHistoryClicked(object obj)
        {
            if (!Shell.Current.IsBusy)
            {
                // This toggles the view model's own IsBusy, while the guard above reads Shell's
                // flag, so the two flags are independent here.
                IsBusy = true;
                await Shell.Current.Navigation.PushModalAsync(new TransactionHistoryPage());
                IsBusy = false;
            }
        }

        private async Task BackButtonClicked(object obj)
        {
            await Task.FromResult(0);
        }

        private async Task EditProfileClicked(object obj)
        {
            await Task.FromResult(0);
        }

        private async Task ChangePasswordClicked(object obj)
        {
            await Task.FromResult(0);
        }

        private async Task LinkAccountClicked(object obj)
        {
            await Task.FromResult(0);
        }

        private async Task TermsServiceClicked(object obj)
        {
            // Terms and privacy both open StaticDoc modally, each given its resource text and a
            // short document key.
            await Shell.Current.Navigation.PushModalAsync(new StaticDoc(AppResources.TOS, "TOS"));
        }

        private async Task PrivacyPolicyClicked(object obj)
        {
            await Shell.Current.Navigation.PushModalAsync(new StaticDoc(AppResources.GDPR, "GDPR"));
        }

        private async Task FAQClicked(object obj)
        {
            await Task.FromResult(0);
        }

        private async Task HelpClicked(object obj)
        {
            await Task.FromResult(0);
        }
        #endregion
    }
}
