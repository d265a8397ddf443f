/*
 * Requests a password reset by SMS for the entered mobile number once the page validates. On
 * success it shows the service message in a modal animation page; on failure it shows an error
 * alert.
 */
using AlneTra.ZalteVan.Services;
using ObriLix.Models;
using AlneTra.ZalteVan.Views;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class ForgotPasswordViewModel : BaseViewModel
	{
		
		public Command ForgotPasswordCommand { get; }
		public string Mobile { get; set; }

		public ForgotPasswordViewModel()
		{
			
			ForgotPasswordCommand = new Command(OnForgotPasswordClicked);

		}

		private async void OnForgotPasswordClicked(object obj)
		{

			// The command parameter must be the ForgotPasswordPage. A failed validation stops
			// before any service call.
			if (!(obj as ForgotPasswordPage).Validate())
				return;

			var result = await ZalteVanServices.ForgotPassword(new ForgotPasswordCriteria { MessageType = MessageType.SMS, Mobile = Mobile });

			if (!result.IsSuccess)
				await Shell.Current.DisplayAlert(Resources.AppResources.warningError, result.Message, Resources.AppResources.warningAccept);
			
			if (result.IsSuccess)
				await Shell.Current.Navigation.PushModalAsync(new AnimationPage(result.Message, 3));

		}

	}

}
