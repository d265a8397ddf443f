/*
 * Runs the forgot-password screen. After the page's validation passes, it asks the service to send
 * a reset message by SMS to the bound mobile number. Failure shows the server message in an alert.
 * Success opens a modal AnimationPage with that message.
 */
using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.Views;
using AlneTra.Resources;
using AlneTra.Utility;
using System;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        public Command ForgotPasswordCommand { get;  }

        public string Mobile { get; set; }

        public ForgotPasswordViewModel()
        {
            ForgotPasswordCommand = new Command(OnForgotPasswordClicked);
        }

        private async void OnForgotPasswordClicked(object obj)
        {
            var page = (obj as ForgotPasswordPage);
            // Stops before any request when the page reports invalid input.
            if (!page.Validate())
            {
                return;
            }

            var result = await CarouselServices.ForgotPassword(new ForgotPasswordCriteria
            {
                MessageType = MessageType.SMS,
                Mobile = Mobile
            });

            if (!result.IsSuccess)
            {
                await (Xamarin.Forms.Shell.Current as Page).DisplayAlert(AppResources.warningError, result.Message, AppResources.warningAccept);
            }

            if (result.IsSuccess)
            {
                // Here 3 is passed where activation passes 5, together with the server message.
                await Xamarin.Forms.Shell.Current.Navigation.PushModalAsync(new AnimationPage(result.Message, 3), true);
            }
        }
    }
}
