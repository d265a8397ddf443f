/*
 * Handles the login screen: login, skip, language change, and routes to the forgot-password and
 * register pages. A successful login loads notifications behind a loading overlay before switching
 * to the main Shell. A failed login shows the service message. Skip switches to the Shell without
 * logging in.
 */
using AlneTra.ZalteVan.Services;
using ObriLix.Models;
using AlneTra.ZalteVan.Views;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace AlneTra.ZalteVan.ViewModels
{
	public class LoginViewModel : BaseViewModel
	{
		public Command LoginCommand { get; }
		public Command SkipCommand { get; }
		public Command ChangeLanguage { get; }
		public Command ForgotPasswordCommand { get; }
		public Command RegisterCommand { get; }
		public string Mobile { get; set; }
		public string Password { get; set; }

		public LoginViewModel()
		{
			
			LoginCommand = new Command(OnLoginClicked);
			ChangeLanguage = new Command(OnChangeLanguage);
			ForgotPasswordCommand = new Command(OnForgotPassword);
			SkipCommand = new Command(OnSkip);
			RegisterCommand = new Command(OnRegister);

		}

		private async void OnRegister(object obj)
		{
			await Shell.Current.GoToAsync("///LoginPage/RegisterPage");
		}

		private async void OnSkip(object obj)
		{
			await GoToShell();
		}

		private async void OnForgotPassword(object obj)
		{
			await Shell.Current.GoToAsync("///LoginPage/ForgotPasswordPage");
		}

		private void OnChangeLanguage(object obj)
		{
			// The parameter's text is taken as a culture name such as "en-US". An unknown name
			// makes the CultureInfo constructor throw.
			NApp.Localization.SetLangauge(new CultureInfo(obj.ToString()));
		}

		private async void OnLoginClicked(object obj)
		{

			if (!(obj as LoginPage).Validate())
				return;

			var result = await ZalteVanServices.Login(new LoginCustomerCriteria { Mobile = Mobile, Password = Password });
			if (result.IsSuccess)
			{
				// The gradient overlay covers the wait for notifications and is hidden once the
				// call returns.
				UserDialogs.Instance.ShowLoading(Resources.AppResources.LoadingMessage, MaskType.Gradient);
				await ZalteVanServices.GetNotifications();
				UserDialogs.Instance.HideLoading();
			}

			if (result.IsSuccess)
				await GoToShell();
			else
				await Shell.Current.DisplayAlert(Resources.AppResources.warningError, result.Message, Resources.AppResources.warningAccept);

		}

		private async Task GoToShell()
		{
			// MainPage must be replaced first so that Shell.Current refers to the new shell when
			// navigating to its main route.
			Application.Current.MainPage = new BonusShell();
			await Shell.Current.GoToAsync("//main");
		}
	}

}
