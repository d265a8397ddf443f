/*
 * Chooses the app's first page after loading. A fetched required version is checked first, and an
 * outdated install gets an alert, the store page and an early return. Otherwise shared data is
 * loaded, a login is tried with stored credentials, and a BonusShell becomes the main page.
 */
using System;
using ObriLix.Models;
using AlneTra.ZalteVan.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class LoadingViewModel : BaseViewModel
	{
		public LoadingViewModel()
		{
		}

		public async Task Init()
		{
			var shell = new BonusShell();

			var result = await ZalteVanServices.GetEntityParameter();
			// A failed version fetch skips the check, and loading goes on.
			if (result.IsSuccess)
			{
				var libraryVersion = Xamarin.Essentials.AppInfo.VersionString;
				// Versions are compared numerically by component when both parse, as Carousel's
				// LoadingPage does, so for example "1.9" sorts before "1.10"; an empty local
				// version skips the check.
				if (!string.IsNullOrEmpty(libraryVersion) && (Version.TryParse(libraryVersion, out var current) && Version.TryParse(result.Result, out var required)
					? current < required : libraryVersion.CompareTo(result.Result) == -1))
				{
					await Application.Current.MainPage.DisplayAlert(Resources.AppResources.warningInfo, Resources.AppResources.warningUpdateRequired, Resources.AppResources.OKText);
					await NApp.OpenStorePageAsync();
					if (Device.RuntimePlatform == Device.Android)
						NApp.Device.NativeServices.MinimizeApp();
					return;
				}
			}
			await GetData();
            var isLoggedIn = false;
			// Login is tried only when both a stored mobile and password exist; any failure leaves
			// the shell on its default item.
			if (!string.IsNullOrEmpty(ZalteVanServices.Fields.Mobile) && !string.IsNullOrEmpty(ZalteVanServices.Fields.Password))
				isLoggedIn = (await ZalteVanServices.Login(new LoginCustomerCriteria { Mobile = ZalteVanServices.Fields.Mobile, Password = ZalteVanServices.Fields.Password })).IsSuccess;

			if (!isLoggedIn)
				Application.Current.MainPage = shell; 
			else
			{
				if (App.isNotified)
				{
					// The flag is cleared first so the notification route is taken only once.
					App.isNotified = false;
					Application.Current.MainPage = shell;
					// Navigation runs after the assignment because Shell.Current is read from the
					// main page.
					await Shell.Current.GoToAsync("//Notification");
				}				  
				else
				{
					shell.SetCurrentItemToMain();
					Application.Current.MainPage = shell;
				}
			}
			
			
		}

		private async Task GetData()
		{
			await ZalteVanServices.GetBrands();
			await ZalteVanServices.GetCampaigns();
			await ZalteVanServices.GetMerchants();
			await ZalteVanServices.GetNotifications();
		}
	}

}
