/*
 * Registration page that collects name, surname, gender, email, mobile, password and birth date,
 * and hands the values to a RegisterViewModel. The view model raises BirthDateChanged, and the
 * page writes the chosen day, month and year into three segmented tabs. Validate marks each
 * failing field's helper and copies the entered values into the view model only when every check
 * passes. Tapping the container opens the date picker sized to the frame.
 */
using AlneTra.ZalteVan.Models;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            // The view model is created and subscribed before InitializeComponent so bindings find
            // their context as the XAML loads.
            var vm = new RegisterViewModel();
            vm.BirthDateChanged += Vm_BirthDateChanged;
            BindingContext = vm;
            InitializeComponent();

            // Picker settings come after InitializeComponent because the controls exist only from
            // then. The latest date is today minus 18 years; the earliest is 1 January of the year
            // 80 years back.
            datePicker.MaximumDate = DateTime.Now.AddYears(-18);
            datePicker.MinimumDate = new DateTime(DateTime.Now.Year - 80, 1, 1);
            datePicker.Date = datePicker.MaximumDate;

            (TabHost.Tabs[0] as Sharpnado.Tabs.SegmentedTabItem).Label = AlneTra.Resources.AppResources.DateDay;
            (TabHost.Tabs[1] as Sharpnado.Tabs.SegmentedTabItem).Label = AlneTra.Resources.AppResources.DateMonth;
            (TabHost.Tabs[2] as Sharpnado.Tabs.SegmentedTabItem).Label = AlneTra.Resources.AppResources.DateYear;

            // Points the Syncfusion picker at the app's resource set in this assembly.
            Syncfusion.SfPicker.XForms.PickerResourceManager.Manager = new System.Resources.ResourceManager("AlneTra.Resources.AppResources", this.GetType().GetTypeInfo().Assembly);
        }

        /// <summary>
        /// Replaces the localized Day/Month/Year tab captions with the numbers of the new birth
        /// date.
        /// </summary>
        private void Vm_BirthDateChanged(object sender, BirthDateChangedEventArgs e)
        {
            (TabHost.Tabs[0] as Sharpnado.Tabs.SegmentedTabItem).Label = e.NewBirthDate.Day.ToString();
            (TabHost.Tabs[1] as Sharpnado.Tabs.SegmentedTabItem).Label = e.NewBirthDate.Month.ToString();
            (TabHost.Tabs[2] as Sharpnado.Tabs.SegmentedTabItem).Label = e.NewBirthDate.Year.ToString();
        }

        /// <summary>
        /// Returns true only when all fields pass. Each flag below is true when its field has an
        /// error.
        /// </summary>
        public bool Validate()
        {
            var nameValid = string.IsNullOrWhiteSpace(name.Text);
            var surnameValid = string.IsNullOrWhiteSpace(surname.Text);
            var emailHelperValid = false;

            // An empty email is allowed; only non-empty text that fails emailRegex is flagged.
            if (!string.IsNullOrEmpty(email.Text))
            {
                emailHelperValid = !emailRegex.IsMatch(email.Text);
            }

            // Spaces are stripped before counting, so "612 345 678" passes as 9 characters.
            var mobileValid = string.IsNullOrWhiteSpace(mobile.Text) || (mobile.Text.Replace(" ", "").Length != 9);
            var passwordValid = string.IsNullOrWhiteSpace(password.Text);
            var password2Valid = string.IsNullOrWhiteSpace(password2.Text);

            /*valid other warnings*/
            if ((password.Text?.Length ?? 0) < 4)
            {
                passwordValid = true;
                passwordHelper.ErrorText = AlneTra.Resources.AppResources.warningPasswordLength;
            }

            if ((password2.Text?.Length ?? 0) < 4)
            {
                password2Valid = true;
                password2Helper.ErrorText = AlneTra.Resources.AppResources.warningPasswordLength;
            }

            // Set after the length check, so a mismatch message replaces the length message on
            // password2Helper.
            if (password.Text?.Length > 0 && password2.Text?.Length > 0 && password.Text != password2.Text)
            {
                password2Valid = true;
                password2Helper.ErrorText = AlneTra.Resources.AppResources.PasswordNotMatch;
            }

            if (emailHelperValid)
                emailHelper.ErrorText = AlneTra.Resources.AppResources.warningNotValidMail;

            nameHelper.HasError = nameValid;
            surnameHelper.HasError = surnameValid;
            emailHelper.HasError = emailHelperValid;
            mobileHelper.HasError = mobileValid;
            passwordHelper.HasError = passwordValid;
            password2Helper.HasError = password2Valid;

            if (nameValid
                || surnameValid
                || emailHelperValid
                || mobileValid
                || passwordValid
                || password2Valid)
            {
                return false;
            }
            else
            {
                //Set values to vm
                var viewModel = (BindingContext as RegisterViewModel);
                viewModel.Name = name.Text;
                viewModel.Surname = surname.Text;
                // Gender is stored one-based: segment index 0 becomes 1.
                viewModel.Gender = segmentedGender.SelectedIndex + 1;
                viewModel.Email = email.Text;
                // Stored without spaces, matching the length check above.
                viewModel.Mobile = mobile.Text.Replace(" ", "");
                viewModel.Password = password.Text;

                return true;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the page appears, so the button is disabled again on every return.
            this.newPasswordButton.IsEnabled = false;

            var settingsTrackPage = new Dictionary<string, string>();
            Utility.TrackingManager.TrackPage("ZalteVanRegister", settingsTrackPage);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Leaves 40 units less than the container frame's width.
            datePicker.PickerWidth = ContainerFrame.Width - 40;
            datePicker.IsOpen = true;
        }
    }
}
