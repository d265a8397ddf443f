/*
 * Builds a sign-up screen around a Syncfusion data form bound to a SignUpPageViewModel. The
 * constructor configures the form and birth-date picker, then watches the view model's contact
 * info so that choosing a city narrows the county drop-down. Field validation runs in
 * DataForm_Validating when the sign-up button calls Validate, which it does only once both
 * agreement boxes are ticked. Back navigation is routed through a "Backwards" message to the view
 * model's BackButtonCommand, and the page raises NApp.ModalCount while shown and lowers it when
 * hidden.
 */
using MvvmHelpers;
using AlneTra.Helpers;
using AlneTra.Resources;
using AlneTra.ViewModels.Forms;
using AlneTra.ViewModels.Login;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Registration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class SignupPage : ContentPage
    {
        public SignupPage()
        {
            InitializeComponent();

            dataForm.LayoutManager = new DataFormLayoutManagerExt(dataForm);
            dataForm.SourceProvider = new SourceProviderExt();
            
            // Registering City and County as drop-downs makes the form generate
            // DataFormDropDownItem entries, which DataForm_AutoGeneratingDataFormItem then maps to
            // names and ids.
            dataForm.RegisterEditor("City", "DropDown");
            dataForm.RegisterEditor("County", "DropDown");
            // The picker only accepts birth dates from January 1 a hundred years back up to
            // exactly 18 years before today.
            datePicker.MinimumDate = new DateTime(DateTime.Now.Year - 100, 01, 01);
            datePicker.MaximumDate = DateTime.Now.AddYears(-18);
            
            var modelSignUp = new SignUpPageViewModel {VisualElement = this};
            // Subscribing here, before the binding is set, means every City change reaches
            // ContactInfo_PropertyChanged to refilter counties.
            modelSignUp.ContactInfo.PropertyChanged += ContactInfo_PropertyChanged;
            BindingContext = modelSignUp;
        }

        /// <summary>
        /// Rebuilds the county list whenever City changes: with City set to id 3, only counties
        /// whose CityId is 3 remain, sorted by name.
        /// </summary>
        private void ContactInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(DataFormModel.City))
            {
                if (sender is DataFormModel viewModel)
                {
                    var item = dataForm.ItemManager.DataFormItems["County"];

                    if (item.Name == nameof(DataFormModel.County))
                    {
                        ((item as Syncfusion.XForms.DataForm.DataFormDropDownItem).ItemsSource ) = SourceProviderExt.Counties.Where(x => x.CityId == viewModel.City).OrderBy(x=>x.County).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the page is not popped here; going
        /// back is left to BackButtonCommand.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            // Each subscription is paired with the Unsubscribe in OnDisappearing, so repeated
            // appearances do not stack handlers.
            MessagingCenter.Subscribe<string>(this, "Backwards", (sender) =>
            {
                (BindingContext as SignUpPageViewModel).BackButtonCommand.Execute(this);
            });

            // Balanced by the decrement in OnDisappearing, keeping the count matched to pages
            // currently shown.
            NApp.ModalCount++;
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<string>(this, "Backwards");
            NApp.ModalCount--;
        }

        private void DataForm_AutoGeneratingDataFormItem(object sender, Syncfusion.XForms.DataForm.AutoGeneratingDataFormItemEventArgs e)
        {
            // City and County hold ids: their drop-downs show the names and store the ids, which
            // ContactInfo_PropertyChanged matches against AddressCounty.CityId.
            if (e.DataFormItem is Syncfusion.XForms.DataForm.DataFormDropDownItem item)
            {
                if (item.Name == nameof(DataFormModel.City))
                {
                    item.DisplayMemberPath = nameof(AddressCity.City);
                    item.SelectedValuePath = nameof(AddressCity.Id);
                }
                else if (item.Name == nameof(DataFormModel.County))
                {
                    item.DisplayMemberPath = nameof(AddressCounty.County);
                    item.SelectedValuePath = nameof(AddressCounty.Id);
                }
            }
        }

        private void DataForm_Validating(object sender, Syncfusion.XForms.DataForm.ValidatingEventArgs e)
        {
            if(e.PropertyName == nameof(DataFormModel.ConfirmPassword))
            {
                 // A mismatch stops validation here; a matching confirmation falls through to the
                 // same length and digit checks as Password.
                 if(e.Value?.ToString() != (BindingContext as SignUpPageViewModel).ContactInfo.Password)
                {
                    e.IsValid = false;
                    e.ErrorMessage = AppResources.PasswordNotMatch;
                    return;
                }
            }

            if(e.PropertyName == nameof(DataFormModel.Password) || e.PropertyName == nameof(DataFormModel.ConfirmPassword))
            {
                var passwordMask = AppResources.PasswordMask;
                // With a null value the count is null, so the length check is false, but TryParse
                // on null fails and still marks the field invalid.
                var count = e.Value?.ToString().Length;

                if (count < passwordMask.Count(x => x == '0'))
                {
                    e.IsValid = false;
                    e.ErrorMessage = AppResources.Required;
                }

                // Passwords must parse as an int, so only digit strings pass; this message
                // overwrites the Required one when both fail.
                if (!int.TryParse(e.Value?.ToString(), out int result))
                {
                    e.IsValid = false;
                    e.ErrorMessage = AppResources.warningPasswordLength;
                }
            }
            else if(e.PropertyName == nameof(DataFormModel.MobileNumber))
            {
                // Non-digit characters are stripped first, so mask punctuation does not count
                // toward the X count required.
                var val = new string((e.Value == null ? "" : e.Value.ToString()).Where(x => char.IsDigit(x)).ToArray());
                var txtMask = AppResources.MobileMask;
                if (val.Length < txtMask.Count(x => x == 'X'))
                {
                    e.IsValid = false;
                    e.ErrorMessage = AppResources.Required;
                }
            }
            else if(!string.IsNullOrWhiteSpace(e.Value?.ToString()))
            {
                // Email is only checked when something was entered; blank values pass this
                // handler.
                if (e.PropertyName == nameof(DataFormModel.Email))
                {
                    if (!RegexUtilities.IsValidEmail(e.Value?.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorMessage = AppResources.warningInvalidEntry;
                    }
                }
            }
        }

        private void SignUpButton_Clicked(object sender, EventArgs e)
        {
            // Both agreement boxes must be ticked before any field validation runs.
            if (!chkTOS.IsChecked || !chkGDPR.IsChecked)
            {
                // The alert is started without waiting, and the method returns at once.
                DisplayAlert(AppResources.warningInfo, "Devam Etmeden Önce Üyelik Koşulları'nı ve Gizlilik Sözleşmesi'ni Kabul Etmeniz Gerekiyor.", AppResources.Ok).SafeFireAndForget();
                return;
            }
            dataForm.Validate();
        }
    }
}
