/*
 * Runs an activation-code screen: the constructor puts the digits of the phone number and the
 * reference number into the view model, then starts a countdown. Activation is allowed while the
 * countdown runs, and the resend button comes back on when it reaches zero. OnDisappearing cancels
 * the running countdown through the shared token source, and OnAppearing restarts it from the
 * seconds kept in remaining. Validate copies the entered password into the view model only when it
 * is non-empty.
 */
using MvvmHelpers;
using AlneTra.Carousel.ViewModels;
using AlneTra.Resources;
using AlneTra.Utility;
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationPage : ContentPage
    {
        ActivationViewModel vm = new ActivationViewModel();
        CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Seconds left in the latest countdown; OnAppearing reads it to decide whether to resume.
        /// </summary>
        private double remaining = 300;
        public ActivationPage(string PhoneNumber, string referenceNo)
        {
            // Keeps only digits, so "(555) 123" becomes "555123"; a null number gives an empty
            // string.
            vm.Mobile = new string((PhoneNumber ?? string.Empty).Where(x => char.IsDigit(x)).ToArray());
            vm.ReferenceNo = referenceNo;
            BindingContext = vm;
            InitializeComponent();
            mobile.Text = PhoneNumber;

            if (string.IsNullOrEmpty(PhoneNumber))
            {
                lbTimer.IsVisible = false;
                btnActivate.IsEnabled = false;
            }
            else
            {
                timer();
            }
        }
        /// <summary>
        /// time is in seconds and counts down from 300, five minutes. A fresh token source is made
        /// on each call and each timer loop reads its own, so a cancel from an earlier run does
        /// not stop this one.
        /// </summary>
        public void timer(double time = 300)
        {
            btnRequestCode.IsEnabled = false;
            btnActivate.IsEnabled = true;
            var source = cts = new CancellationTokenSource();
            remaining = time;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!source.IsCancellationRequested)
                {
                    // time is the lambda's captured copy, so each tick lowers it by one; starting
                    // from 300, the label shows 299 after the first second.
                    time--;
                    remaining = time;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lbTimer.Text = String.Format("Kalan Süre: {0}", time);
                        if (time == 0)
                        {
                            btnRequestCode.IsEnabled = true;
                            btnActivate.IsEnabled = false;
                            lbTimer.Text = "";
                            DisplayAlert(AppResources.warningError, AppResources.warningResendActivationFail, AppResources.warningAccept).SafeFireAndForget();
                        }
                    });
                    // Returning false stops Device.StartTimer, so the loop ends after the tick
                    // that reaches zero.
                    return time > 0;
                }
                return false;
            });
        }
        
        public bool Validate()
        {
            // The error flag is set or cleared on every call, so a later valid entry removes an
            // earlier error.
            passwordHelper.HasError = string.IsNullOrEmpty(password.Text);
            if (passwordHelper.HasError)
                return false;
            vm.Password = password.Text;
            return true;
        }
        public void Reset()
        {
            password.Text = "";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
			TrackingManager.TrackPage("Page" + GetType().Name);
            NApp.DisableBackButton = true;
            Reset();
            // The resend button stays off unless an earlier countdown has already expired; a
            // countdown stopped by OnDisappearing goes on from where it stopped.
            btnRequestCode.IsEnabled = remaining == 0;
            if (cts.IsCancellationRequested && remaining > 0)
            {
                timer(remaining);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            NApp.DisableBackButton = false;
            // Stops the current loop at its next tick, while remaining keeps the seconds left for
            // OnAppearing.
            cts.Cancel();
        }
    }
}
