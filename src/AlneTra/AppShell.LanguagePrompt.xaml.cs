/*
 * Applies the saved, device or default language when the shell is built, then asks the user to
 * pick a language.
 */
using Carousel.Views;
using MvvmHelpers;
using AlneTra.Resources;
using AlneTra.Views;
using AlneTra.Views.Login;
using AlneTra.Views.Merchants;
using AlneTra.Views.Merchants.Popup;
using AlneTra.Views.Onboarding;
using AlneTra.Views.Popup;
using AlneTra.Views.Shopping;
using System;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlneTra
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Static, so every AppShell shares this view model, whose IsBusy the language picker
        /// toggles.
        /// </summary>
        static BaseViewModel viewModel = new BaseViewModel();
        public AppShell()
        {
            // Not awaited, but SetLanguage still runs before InitializeComponent, since an async
            // method runs inline until its first pending await.
            MvvmHelpers.Utils.SafeFireAndForget(SetLanguageStrings(), null, false);
            InitializeComponent();
        }

        /// <summary>
        /// Set language dictionary for current language
        /// </summary>
        /// <returns></returns>
        private async Task SetLanguageStrings()
        {
            NApp.SetLanguage();
            // Choosing a listed language applies and saves it; cancelling keeps SetLanguage's
            // choice.
            await NApp.ShowChangeLanguageUI(viewModel);
        }
    }
}
