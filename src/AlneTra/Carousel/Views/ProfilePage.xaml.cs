/*
 * Shows a profile form bound to a view model created with the page: the constructor fills the
 * birth-date tabs, gender selection and email field from the view model, and Validate checks the
 * entered email before writing it back. Each time the page appears it reports a page view to the
 * tracking manager.
 */
using AlneTra.Utility;
using Sharpnado.Tabs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static AlneTra.Utility.TrackingManager;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ProfilePage : ContentPage
    {
        private ZalteVan.ViewModels.ProfileViewModel ViewModel { get; set; } = new ZalteVan.ViewModels.ProfileViewModel();
        /// <summary>
        /// Static, so the pattern is built once and shared by every page instance.
        /// </summary>
        static System.Text.RegularExpressions.Regex emailRegex = new System.Text.RegularExpressions.Regex(
 @"^(?:[a-zA-Z0-9!#$%\&‘\*\+\-/=\?\^_`\{\|}~]+\.)*[a-zA-Z0-9!#$%\&‘\*\+\-/=\?\^_`\{\|}~]+@(?:(?:[a-zA-Z0-9](?:[a-zA-Z0-9\-](?!\.)){0,61}[a-zA-Z0-9]?\.)+[a-zA-Z0-9](?:[a-zA-Z0-9\-](?!$)){0,61}[a-zA-Z0-9]?|\[(?:(?:[01]?\d{1,2}|2[0-4]\d|25[0-5])\.){3}(?:[01]?\d{1,2}|2[0-4]\d|25[0-5])\])$");

        public ProfilePage()
        {
            // Set before InitializeComponent so XAML bindings resolve against this view model as
            // soon as they are created.
            this.BindingContext = ViewModel;
            InitializeComponent();
            (TabHost.Tabs[0] as SegmentedTabItem).Label = ViewModel.BirthDate.Date.Day.ToString();
            (TabHost.Tabs[1] as SegmentedTabItem).Label = ViewModel.BirthDate.Date.Month.ToString();
            (TabHost.Tabs[2] as SegmentedTabItem).Label = ViewModel.BirthDate.Date.Year.ToString();
            (TabGender.Tabs[0] as SegmentedTabItem).Label = AlneTra.Resources.AppResources.Male;
            (TabGender.Tabs[1] as SegmentedTabItem).Label = AlneTra.Resources.AppResources.Female;
            // The stored gender value is used directly as the tab index, tab 0 being Male and tab
            // 1 Female.
            TabGender.SelectedIndex = ViewModel.Gender;
            email.Value = ViewModel.Email;
        }

        public async Task<bool> Validate()
        {
            emailHelper.HasError = false;
            // A null field value becomes an empty string so the comparisons below work on text.
            var mail = email.Value == null ? "" : email.Value.ToString();

            // An empty email skips the check, leaving the error flag cleared.
            if (!string.IsNullOrEmpty(mail))
            {
                emailHelper.HasError = email.HasError || !emailRegex.IsMatch(mail);
            }

            if (emailHelper.HasError)
            {
                emailHelper.ErrorText = AlneTra.Resources.AppResources.warningNotValidMail;
            }

            // An unchanged email shows the no-update alert and is still assigned below.
            if (ViewModel.Email == mail)
            {
                await DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningAccNoNeedUpdate, AlneTra.Resources.AppResources.warningAccept);
            }

            ViewModel.Email = mail;
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The page name is sent with no extra properties.
            var properties = new Dictionary<string, string>();
            AlneTra.Utility.TrackingManager.TrackPage("CarouselProfile", properties);
        }
    }
}
