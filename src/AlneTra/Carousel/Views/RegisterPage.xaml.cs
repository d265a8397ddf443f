/*
 * Registration page that creates a RegisterViewModel as its binding context and follows its
 * birth-date event to relabel three segmented tabs with the day, month and year. The date picker
 * is limited to birth dates from about 80 years back up to 18 years ago. Validate sets each field
 * helper's error flag and text, returns false if any is set, and only on success copies the
 * entered values into the view model. OnAppearing disables newPasswordButton and reports a page
 * view, and tapping opens the date picker sized to its container.
 */
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Resources;
using AlneTra.Utility;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// Shared by all instances and used only when the email field holds a non-empty value,
        /// after the control's own error flag.
        /// </summary>
        static Regex emailRegex = new Regex(@"^(?("")(""[^""]+?""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");

        public RegisterPage()
        {
            var vm = new RegisterViewModel();
            vm.BirthDateChanged += Vm_BirthDateChanged;
            BindingContext = vm;

            InitializeComponent();
            // The latest allowed date is exactly 18 years before now, and the earliest is 1
            // January of the year 80 years back, so the default selects the youngest allowed age.
            datePicker.MaximumDate = DateTime.Now.AddYears(-18);
            datePicker.MinimumDate = new DateTime(DateTime.Now.Year - 80, 1, 1);
            datePicker.Date = datePicker.MaximumDate;
            (TabHost.Tabs[0] as Sharpnado.Tabs.SegmentedTabItem).Label = AppResources.DateDay;
            (TabHost.Tabs[1] as Sharpnado.Tabs.SegmentedTabItem).Label = AppResources.DateMonth;
            (TabHost.Tabs[2] as Sharpnado.Tabs.SegmentedTabItem).Label = AppResources.DateYear;
            // Makes the Syncfusion picker take its strings from the AppResources resource set in
            // this assembly.
            Syncfusion.SfPicker.XForms.PickerResourceManager.Manager = new ResourceManager("AlneTra.Resources.AppResources", GetType().GetTypeInfo().Assembly);
        }
        /// <summary>
        /// Labels are plain numbers without padding, so the fifth day shows as 5, not 05.
        /// </summary>
        private void Vm_BirthDateChanged(object sender, BirthDateChangedEventArgs e)
        {
            (TabHost.Tabs[0] as Sharpnado.Tabs.SegmentedTabItem).Label = e.NewBirthDate.Day.ToString();
            (TabHost.Tabs[1] as Sharpnado.Tabs.SegmentedTabItem).Label = e.NewBirthDate.Month.ToString();
            (TabHost.Tabs[2] as Sharpnado.Tabs.SegmentedTabItem).Label = e.NewBirthDate.Year.ToString();
        }

        public bool Validate()
        {
            nameHelper.HasError = string.IsNullOrWhiteSpace(name.Text);
            surnameHelper.HasError = string.IsNullOrWhiteSpace(surname.Text);
            // Email is optional: a null or empty value leaves the flag false.
            emailHelper.HasError = false;
            if (email.Value != null && !string.IsNullOrEmpty(email.Value.ToString()))
            {
                emailHelper.HasError = email.HasError || !emailRegex.IsMatch(email.Value.ToString());
            }
            mobileHelper.HasError = mobile.HasError;
            
            passwordHelper.HasError = string.IsNullOrWhiteSpace(password.Text);
            password2Helper.HasError = string.IsNullOrWhiteSpace(password2.Text);

            // This runs after the blank check, so a short password gets the length message; four
            // or more spaces stay flagged from the blank check.
            if ((password.Text?.Length ?? 0) < 4)
            {
                passwordHelper.HasError = true;
                passwordHelper.ErrorText = AppResources.warningPasswordLength;
            }

            if ((password2.Text?.Length ?? 0) < 4)
            {
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.warningPasswordLength;
            }

            // Set last, so a mismatch message replaces the length message on the second field;
            // skipped when either field is empty.
            if (password.Text?.Length > 0 && password2.Text?.Length > 0 && password.Text != password2.Text)
            {
                password2Helper.HasError = true;
                password2Helper.ErrorText = AppResources.PasswordNotMatch;
            }

            if (emailHelper.HasError)
            {
                emailHelper.ErrorText = AppResources.warningNotValidMail;
            }

            // On any error the view model is left unchanged.
            if (nameHelper.HasError || 
                surnameHelper.HasError || 
                emailHelper.HasError || 
                mobileHelper.HasError ||
                passwordHelper.HasError ||
                password2Helper.HasError)
            {
                return false;
            }

            var vm = this.BindingContext as RegisterViewModel;

            vm.Name = name.Text;
            vm.Surname = surname.Text;
            // SelectedIndex counts from zero, so the first segment is stored as 1.
            vm.Gender = segmentedGender.SelectedIndex + 1;
            vm.Email = email.Value?.ToString();
            vm.Mobile = mobile.Value?.ToString();
            vm.Password = password.Text;

            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            newPasswordButton.IsEnabled = false;

            var trackingDict = new Dictionary<string, string>();
            TrackingManager.TrackPage("CarouselRegister", trackingDict);
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Leaves 40 units of the container's width unused by the picker.
            datePicker.PickerWidth = ContainerFrame.Width - 40;
            datePicker.IsOpen = true;
        }
    }
}
