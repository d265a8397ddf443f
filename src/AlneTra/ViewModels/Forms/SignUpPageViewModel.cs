/*
 * Runs the registration screen through commands that the view binds. Sign-up validates the
 * SfDataForm bound to ContactInfo, requires both document checkboxes, maps the form into a
 * CustomerCriteria and calls the registration service. On success it pushes the activation page
 * modally; on failure it shows the service's message. The other commands open the GDPR or TOS
 * document modally, close the current modal page, or route to home.
 */
using System;
using MvvmHelpers;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using MvvmHelpers.Interfaces;
using MvvmHelpers.Commands;
using AlneTra.Models;
using AlneTra.Services.Routing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.DataForm;
using AlneTra.Resources;
using AlneTra.Carousel.Services;
using AlneTra.ViewModels.Login;
using AlneTra.Views.StaticDocs;
using Carousel.Models;
using AlneTra.Carousel.Models;
using System.Linq;
using static AlneTra.Carousel.Services.CarouselServices;

namespace AlneTra.ViewModels.Forms
{
    /// <summary>
    /// Registration screen: validates the data form, requires both document checkboxes, registers
    /// and opens activation.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SignUpPageViewModel : NebulaBaseViewModel
    {
        #region Commands
        public IAsyncCommand<object> LoginCommand { get; set; }
        public IAsyncCommand<object> SignUpCommand { get; set; }
        public IAsyncCommand<object> BackButtonCommand { get; set; }
        public IAsyncCommand<object> TOSCommand { get; set; }
        public IAsyncCommand<object> GDPRCommand { get; set; }
        #endregion
        /// <summary>
        /// Plain auto-properties that raise no change notification; this class only reads them, so
        /// something else, such as a two-way checkbox binding, has to set them.
        /// </summary>
        public bool TOSChecked { get; set; }
        public bool GDPRChecked { get; set; }


        #region Constructors
        public SignUpPageViewModel()
        {
            LoginCommand = new AsyncCommand<object>(LoginClicked);
            SignUpCommand = new AsyncCommand<object>(SignUpClicked);
            BackButtonCommand = new AsyncCommand<object>(BackButtonClicked);
            TOSCommand = new AsyncCommand<object>(TOSClicked);
            GDPRCommand = new AsyncCommand<object>(GDPRClicked);

            // Created once here, and SignUpClicked reads every field from this instance, so the
            // data form must be bound to it.
            ContactInfo = new DataFormModel();
        }
        #endregion


        #region Methods

        async Task GDPRClicked(object obj)
        {
            // Pushes a StaticDoc with a localized title and the key "GDPR"; TOSClicked does the
            // same with "TOS".
            await Shell.Current.Navigation.PushModalAsync(new StaticDoc(NApp.Localization.L("GDPR"), "GDPR"));
        }

        async Task TOSClicked(object obj)
        {
            await Shell.Current.Navigation.PushModalAsync(new StaticDoc(NApp.Localization.L("TOS"), "TOS"));
        }


        async Task BackButtonClicked(object obj)
        {
            // Pops the top modal page, so this only returns correctly when the sign-up page itself
            // was pushed modally.
            await Shell.Current.Navigation.PopModalAsync();

        }



        async Task LoginClicked(object obj)
        {
            // Continuing to home requires both documents to be accepted; otherwise the tap does
            // nothing.
            if (GDPRChecked && TOSChecked)
            {
                await Shell.Current.GoToAsync("///main/home");
            }
        }

        async Task SignUpClicked(object obj)
        {
            var dataForm = (obj as SfDataForm);

            // The command parameter must be the SfDataForm; field validation runs before the
            // checkbox check.
            if (!dataForm.Validate())
                return;

            // A missing checkbox returns silently, with no alert, after the form has already
            // validated.
            if (!GDPRChecked || !TOSChecked)
            {
                return;
            }


            // Mobile keeps digits only, so "(555) 123-45 67" is sent as "5551234567". Gender 0
            // becomes null, and a City or County that is null, zero or negative becomes null.
            var register = new CustomerCriteria
            {
                BirthDate = ContactInfo.BirthDate,
                Email = ContactInfo.Email,
                Gender = ContactInfo.Gender != 0 ? (int)ContactInfo.Gender : (int?)null,
                Mobile = new string(this.ContactInfo.MobileNumber.Where(x => char.IsDigit(x)).ToArray()),
                MobileCountryCode = CarouselServices.Fields.MobileCountryCode,
                Name = ContactInfo.Name,
                Surname = ContactInfo.Surname,
                Password = ContactInfo.Password,
                RePassword = ContactInfo.ConfirmPassword,
                CityId = (ContactInfo.City ?? 0) > 0 ? ContactInfo.City : null,
                CountyId = (ContactInfo.County ?? 0) > 0 ? ContactInfo.County : null,
                InvitationCode = ContactInfo.InvitationCode
            };

            // There is no try/catch here, so an exception from the service call propagates to the
            // command.
            var result = await CarouselServices.Register(register);

            if (!result.IsSuccess)
            {
                await Shell.Current.DisplayAlert(AppResources.warningError, result.Message, AppResources.warningAccept);
            }

            // Because the success and failure checks are exclusive, each result either shows an
            // alert or opens activation, never both.
            if (result.IsSuccess)
            {
                // Activation receives the number as typed, not the digit-only form sent to
                // registration.
                await Shell.Current.Navigation.PushModalAsync(new AlneTra.Carousel.Views.ActivationPage(ContactInfo.MobileNumber,ContactInfo.InvitationCode));
            }



        }


        #endregion


        #region Viewmodel

        public DataFormModel ContactInfo { get; set; }
        #endregion
    }

}
