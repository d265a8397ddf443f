/*
 * Code-behind for a profile page that shows birth date, gender and email from a ProfileViewModel
 * and lets the user change the email. The constructor fills the day, month and year tabs and the
 * gender tabs from the view model, then prefills the email entry. Validate checks the edited email
 * and copies it back to the view model only if it passes. OnAppearing reports a page view.
 */
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Utility;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.TextInputLayout;
using Sharpnado.Tabs;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        private ProfilePage BonusProfile;
        private AlneTra.Controls.CustomShadowFrame ContainerFrame;
        private SfTextInputLayout nameHelper;
        private Entry name;
        private SfTextInputLayout surnameHelper;
        private Entry surname;
        private TabHostView TabGender;
        private TabHostView TabHost;
        private SfTextInputLayout emailHelper;
        private Entry email;
        private SfTextInputLayout mobileHelper;
        private Entry mobile;
        private Label password;
        private Button btnSave;

        /// <summary>
        /// Assigned as BindingContext before InitializeComponent, so bindings built from the XAML
        /// find it already set.
        /// </summary>
        private ProfileViewModel ViewModel { get; set; } = new ProfileViewModel();
        private static Regex emailRegex = new Regex(@"^[a-zA-Z][\w\.-]{2,28}[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");

        public ProfilePage()
        {
            BindingContext = ViewModel;
            InitializeComponent();
            // DateTime.MinValue means no birth date is stored. Tabs 0, 1 and 2 then show dashes
            // instead of day, month and year.
            if (ViewModel.BirthDate == DateTime.MinValue)
            {
                (this.TabHost.Tabs[0] as SegmentedTabItem).Label = "-";
                (this.TabHost.Tabs[1] as SegmentedTabItem).Label = "-";
                (this.TabHost.Tabs[2] as SegmentedTabItem).Label = "-";
            }
            else
            {
                (this.TabHost.Tabs[0] as SegmentedTabItem).Label = ViewModel.BirthDate.Date.Day.ToString();
                (this.TabHost.Tabs[1] as SegmentedTabItem).Label = ViewModel.BirthDate.Date.Month.ToString();
                (this.TabHost.Tabs[2] as SegmentedTabItem).Label = ViewModel.BirthDate.Date.Year.ToString();
            }
            (this.TabGender.Tabs[0] as SegmentedTabItem).Label = AlneTra.Resources.AppResources.Male;
            (this.TabGender.Tabs[1] as SegmentedTabItem).Label = AlneTra.Resources.AppResources.Female;

            // Gender is used directly as the tab index, where 0 is the Male tab and 1 is the
            // Female tab.
            this.TabGender.SelectedIndex = ViewModel.Gender;

            this.email.Text = ViewModel.Email;
        }

        public async Task<bool> Validate()
        {
            emailHelper.HasError = false;
            string emailString = this.email.Text;

            // An unchanged email shows a warning and fails before any format check, so the page is
            // never saved without a change.
            if (ViewModel.Email == emailString)
            {
                await this.DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningAccNoNeedUpdate, AlneTra.Resources.AppResources.warningAccept);
                return false;
            }

            // A null or empty email skips the regex, leaves HasError false and is stored as valid.
            if (!string.IsNullOrEmpty(emailString))
            {
                emailHelper.HasError = !emailRegex.IsMatch(emailString);
            }
            if (emailHelper.HasError)
            {
                emailHelper.ErrorText = AlneTra.Resources.AppResources.warningNotValidMail;
            }
            if (emailHelper.HasError)
            {
                return false;
            }
            // The view model changes only after every check has passed.
            ViewModel.Email = this.email.Text;
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The dictionary is empty, so the page view is sent with no extra properties.
            Dictionary<string, string> dic = new Dictionary<string, string> { };
            TrackingManager.TrackPage("ZalteVanCampaignDetail", dic);
        }
    }
}
