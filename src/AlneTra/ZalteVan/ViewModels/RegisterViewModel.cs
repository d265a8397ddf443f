/*
 * Collects registration input and sends it once the page validates. A date picker selection
 * becomes BirthDate and is announced through BirthDateChanged. On success the activation page
 * opens modally for the entered mobile number; on failure the service message is shown.
 */
using AlneTra.ZalteVan.Services;
using System;
using System.Collections.ObjectModel;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using ObriLix.Models;
using AlneTra.ZalteVan.Views;
using Syncfusion.SfPicker.XForms;

namespace AlneTra.ZalteVan.ViewModels
{
    public class RegisterViewModel : BaseViewModel
    {

        public event EventHandler<BirthDateChangedEventArgs> BirthDateChanged;

        public ObservableCollection<SfSegmentItem> GenderItems { get; set; }

        public Command RegisterNowCommand { get; }
        public Command DateOkCommand { get; }
        public Command DateCancelCommand { get; }
        
        public string Name { get; set; }
        public string Surname { get; set; }
        /// <summary>
        /// Holds the segment index, 0 for Male and 1 for Female, in GenderItems order.
        /// </summary>
        public int Gender { get; set; }
        public DateTime BirthDate { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string Password { get; set; }

        

        public RegisterViewModel()
        {
            RegisterNowCommand = new Command(OnRegisterNowClicked);
            DateOkCommand = new Command(OnDateChanged);
            DateCancelCommand = new Command(OnDateCancel);
            
            GenderItems = new ObservableCollection<SfSegmentItem>()
            {
                new SfSegmentItem() { Text = Resources.AppResources.Male },
                new SfSegmentItem() { Text = Resources.AppResources.Female }
            };


        }
        private void OnDateCancel(object obj)
        {
            
        }
        private void OnDateChanged(object obj)
        {
			var result = obj as Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;
			// Picker columns arrive as day, month, year, so "15", "6", "1990" gives 15 June 1990.
			// A non-numeric value or an impossible date throws.
			var items = (System.Collections.ObjectModel.Collection<object>)result.NewValue;
			BirthDate = new DateTime(Convert.ToInt32(items[2]),Convert.ToInt32(items[1]), Convert.ToInt32(items[0]));

			// Listeners get the date only after parsing has succeeded.
			if (BirthDateChanged != null)
				BirthDateChanged(this, new BirthDateChangedEventArgs { NewBirthDate = BirthDate });
		}

        private async void OnRegisterNowClicked(object obj)
        {

            if (!(obj as RegisterPage).Validate())
                return;

            // RePassword is sent equal to Password. The country code comes from the stored fields
            // rather than from user input on this page.
            var result = await ZalteVanServices.Register(new CustomerCriteria { BirthDate = BirthDate, Email = Email, Gender = Gender, Mobile = Mobile, MobileCountryCode = ZalteVanServices.Fields.MobileCountryCode, Name = Name, Surname = Surname, Password = Password, RePassword = Password });
            if (!result.IsSuccess)
                await Shell.Current.DisplayAlert(Resources.AppResources.warningError, result.Message, Resources.AppResources.warningAccept);
            if (result.IsSuccess)
                await Shell.Current.Navigation.PushModalAsync(new ActivationPage(Mobile));



        }

    }
}
