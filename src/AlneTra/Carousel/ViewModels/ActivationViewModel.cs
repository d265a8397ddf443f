/*
 * Handles the SMS activation screen. The page binds Mobile, Password and ReferenceNo, then runs
 * one of two commands. ResendCommand asks the service to resend the code, and on success tells the
 * page to restart its timer. ActivationCommand first needs the page's own validation to pass. It
 * then sends the code with a fixed terminal number. On success it opens a modal AnimationPage
 * showing the server message. On failure both commands show the server message in an alert.
 */
using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.Views;
using AlneTra.Resources;
using System;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class ActivationViewModel : BaseViewModel
    {
        public Command ActivationCommand { get; }
        public Command ResendCommand { get; }

        public string Mobile { get; set; }
        public string Password { get; set; }
        public string ReferenceNo { get; set; }

        public ActivationViewModel()
        {
            ActivationCommand = new Command(OnActivationClicked);
            ResendCommand = new Command(OnResendClicked);
        }

        /// <summary>
        /// obj is the command parameter and is expected to be the ActivationPage, because the
        /// success branch calls its timer method.
        /// </summary>
        private async void OnResendClicked(object obj)
        {
            var result = await CarouselServices.ResendActivation(new ReSendCriteria
            {
                MobilePhone = Mobile
            });

            if (!result.IsSuccess)
            {
                await (Xamarin.Forms.Shell.Current as Page).DisplayAlert(AppResources.warningError, result.Message, AppResources.warningAccept);
            }

            // timer is called only after a successful resend. A failed request leaves the page's
            // timer as it was.
            if (result.IsSuccess)
            {
                ((obj as ActivationPage)).timer(300);
            }
        }

        /// <summary>
        /// Returns early without any network call when the page's Validate reports invalid input.
        /// </summary>
        private async void OnActivationClicked(object obj)
        {
            var page = (obj as ActivationPage);
            if (!page.Validate())
            {
                return;
            }

            // Password holds the code the user typed. It is sent as ConfirmCode together with the
            // reference number bound from the page.
            var result = await CarouselServices.Activation(new ValidateSmsCriteria
            {
                ConfirmCode = Password,
                MobilePhone = Mobile,
                TerminalNo = "00300000",
                ReferenceNo = ReferenceNo
            });

            if (!result.IsSuccess)
            {
                await (Xamarin.Forms.Shell.Current as Page).DisplayAlert(AppResources.warningError, result.Message, AppResources.warningAccept);
                // Reset is called after the alert is dismissed, because DisplayAlert is awaited.
                // The user then re-enters the code from a cleared page.
                page.Reset();
            }

            if (result.IsSuccess)
            {
                // The second argument, 5, is passed to AnimationPage along with the success
                // message shown there.
                await Xamarin.Forms.Shell.Current.Navigation.PushModalAsync(new AnimationPage(result.Message, 5), true);
            }
        }

    }
}
