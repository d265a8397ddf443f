/*
 * Handles account activation by SMS code. One command asks the service to resend the code and
 * restarts the page timer on success. The other validates the page and sends the code with the
 * mobile number. After that it either shows an error alert and resets the page, or opens a modal
 * animation page with the service message.
 */
using AlneTra.ZalteVan.Services;
using ObriLix.Models;
using AlneTra.ZalteVan.Views;
using System;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class ActivationViewModel : BaseViewModel
	{
		public Command ActivationCommand { get; }
		public Command ResendCommand { get; }
		public string Mobile { get; set; }
		public string Password { get; set; }
		
		public ActivationViewModel()
		{
			ActivationCommand = new Command(OnActivationClicked);
			ResendCommand = new Command(OnResendClicked);
			
		}
		
		private async void OnResendClicked(object obj)
		{
			var result = await ZalteVanServices.ResendActivation(new ReSendCriteria { MobilePhone = Mobile });
			if (!result.IsSuccess)
				await Shell.Current.DisplayAlert(Resources.AppResources.warningError, result.Message, Resources.AppResources.warningAccept);
			// On success the page's countdown restarts with 300. The command parameter must be the
			// ActivationPage, or the cast gives null.
			if (result.IsSuccess)
				(obj as ActivationPage).timer(300);

		}
		
		private async void OnActivationClicked(object obj)
		{

			var page = (obj as ActivationPage);

			// Validation runs on the page before any service call, so an invalid form sends
			// nothing.
			if (!page.Validate())
				return;

			var result = await ZalteVanServices.Activation(new ValidateSmsCriteria { ConfirmCode = Password, MobilePhone = Mobile, TerminalNo = "00300000" }); ;

			if (!result.IsSuccess)
			{
				await Shell.Current.DisplayAlert(Resources.AppResources.warningError, result.Message, Resources.AppResources.warningAccept);
				// Reset lets the user enter the code again after a rejected attempt.
				page.Reset();
			}

			if (result.IsSuccess)
				await Shell.Current.Navigation.PushModalAsync(new AnimationPage(result.Message, 5));
		}
	}

}
