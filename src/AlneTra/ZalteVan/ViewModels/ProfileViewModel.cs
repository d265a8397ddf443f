/*
 * Shows and saves the customer profile. The constructor copies the stored customer fields from
 * ZalteVanServices.Fields into bindable properties and builds the two gender segments. Saving
 * awaits the page's validation and sends an update. On success it shows the service message and
 * goes back one level.
 */
using System;
using System.Collections.ObjectModel;
using AlneTra.ZalteVan.Views;
using Xamarin.Forms;
using AlneTra.ZalteVan.Services;
using ObriLix.Models;
using System.Windows;
using Syncfusion.XForms.Buttons;

namespace AlneTra.ZalteVan.ViewModels
{
	public class ProfileViewModel : BaseViewModel
	{

		public ObservableCollection<SfSegmentItem> GenderItems { get; set; }
		public Command SaveCommand { get; }
		public Command ResetPasswordCommand { get; }
		public string Name { get; set; }
		public string Surname { get; set; }
		public int Gender { get; set; }
		public DateTime BirthDate { get; set; }
		public string Email { get; set; }
		public string Mobile { get; set; }
		public string Password { get; set; }

		public ProfileViewModel()
		{

			SaveCommand = new Command(OnSaveClicked);
			ResetPasswordCommand = new Command(OnResetPasswordClicked);

			GenderItems = new ObservableCollection<SfSegmentItem>()
			{
				new SfSegmentItem() { Text = Resources.AppResources.Male },
				new SfSegmentItem() { Text = Resources.AppResources.Female }
			};


			BirthDate = ZalteVanServices.Fields.BirthDate;
			Email = ZalteVanServices.Fields.Email;

			var gender = ZalteVanServices.Fields.Gender;
			// Maps to the segment index: Female gives 1, Male gives 0, and anything else gives -1,
			// which matches neither segment.
			Gender = (gender == AlneTra.Gender.Female ? 1 : (gender == AlneTra.Gender.Male ? 0 : -1));

			Mobile = ZalteVanServices.Fields.Mobile;
			Name = ZalteVanServices.Fields.Name;
			Surname = ZalteVanServices.Fields.Surname;
			Title = Resources.AppResources.TabProfilePage;
		}

		private async void OnResetPasswordClicked(object obj)
		{
			// The route is relative to ProfilePage, so the reset page is pushed on top of the
			// profile.
			await Shell.Current.GoToAsync("ProfilePage/ResetPasswordPage");
		}

		private async void OnSaveClicked(object obj)
		{
			if (!await (obj as ProfilePage).Validate())
				return;

			// Only Email comes from this view model; every other field is sent as stored in
			// ZalteVanServices.Fields.
			var result = await ZalteVanServices.UpdateCustomer(new UpdateCustomerCriteria
			{
				Id = ZalteVanServices.Fields.CustomerId,
				Name = ZalteVanServices.Fields.Name,
				Surname = ZalteVanServices.Fields.Surname,
				Mobile = ZalteVanServices.Fields.Mobile,
				Email = Email,
				BirthDate = ZalteVanServices.Fields.BirthDate,
				Gender = (int)ZalteVanServices.Fields.Gender,
				MobileCountryCode = ZalteVanServices.Fields.MobileCountryCode
            });
			if (!result.IsSuccess)
				await Shell.Current.DisplayAlert(Resources.AppResources.warningError, result.Message, Resources.AppResources.warningAccept);
			if (result.IsSuccess)
			{
				await Shell.Current.DisplayAlert(Resources.AppResources.warningInfo, result.Message, Resources.AppResources.warningAccept);
				// ".." goes back one page after the user closes the info alert.
				await Shell.Current.GoToAsync("..");
			}

		}

	}
}
