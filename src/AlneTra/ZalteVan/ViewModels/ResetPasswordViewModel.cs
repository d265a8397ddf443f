/*
 * Handles saving a new password: once the page validates, it sends the card id and the password,
 * as a number, to the service, then shows an error alert or a modal animation page with the
 * returned message.
 */
using System;
using ObriLix.Models;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.Views;
using AlneTra.Resources;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
    public class ResetPasswordViewModel : BaseViewModel
    {
        public Command SaveCommand { get; }
        public string OldPassword { get; set; }
        public string Password { get; set; }
        public string Password2 { get; set; }

        public ResetPasswordViewModel()
        {
            SaveCommand = new Command(OnSaveClicked);

        }

        private async void OnSaveClicked(object obj)
        {
            // Validation lives on the page passed as the command parameter; false stops the save.
            if(!(obj as ResetPasswordPage).Validate())
                return;


            var result = await ZalteVanServices.ChangePassword(
                new ChangePasswordCriteria()
                {
                    CardId = (int)ZalteVanServices.Fields.CardId,
                    NewPassword = System.Convert.ToInt32(Password)
                });

            if (!result.IsSuccess)
                await Shell.Current.DisplayAlert(AppResources.warningError, result.Message, AppResources.warningAccept);

            if (result.IsSuccess)
                await Shell.Current.Navigation.PushModalAsync(new AnimationPage(result.Message, 3));
        }
    }
}
