/*
 * Runs a countdown for the activation of a phone number and takes a password for it. While the
 * countdown runs, activation is on and requesting a new code is off. At zero these flip and a
 * warning is shown. The remaining seconds and the cancellation source are shared by the timer,
 * OnAppearing and OnDisappearing, so a countdown can stop and restart across page visits.
 */
using MvvmHelpers;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Resources;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationPage : ContentPage
    {
        private ActivationViewModel vm = new ActivationViewModel();
        CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Reaches 0 only when a countdown runs out, which is what OnAppearing checks.
        /// </summary>
        private double remaining = 300.0;

        public ActivationPage(string PhoneNumber)
        {
            vm.Mobile = PhoneNumber;
            BindingContext = vm;
            InitializeComponent();
            // Parsing to a number drops leading zeros, and the pattern pads them back; for
            // example, "0501234567" shows as "50 123 45 67".
            this.mobile.Text = string.IsNullOrEmpty(PhoneNumber) ? "" : Convert.ToInt64(PhoneNumber).ToString("00 000 00 00");

            // With no number there is nothing to count down, so the timer label is hidden and
            // activation stays off.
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
        /// The callback decrements its own copy of time each second; starting at 300, the first
        /// tick shows 299 and the last shows 0.
        /// </summary>
        public void timer(double time = 300.0)
        {
            btnRequestCode.IsEnabled = false;
            btnActivate.IsEnabled = true;
            // Each call replaces the source and each timer loop keeps reading its own source;
            // restarting before an uncancelled countdown ends leaves both loops running.
            var source = cts = new CancellationTokenSource();
            remaining = time;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // After cancellation, remaining keeps its last value, which OnAppearing resumes
                // from.
                if (!source.IsCancellationRequested)
                {
                    time--;
                    remaining = time;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lbTimer.Text = $"Gözləmə müddəti: {time}";
                        if (time == 0)
                        {
                            btnRequestCode.IsEnabled = true;
                            btnActivate.IsEnabled = false;
                            lbTimer.Text = "";
                            this.DisplayAlert(AppResources.warningError, AppResources.warningResendActivationFail, AppResources.warningAccept).SafeFireAndForget();
                        }
                    });
                    // Returning false stops StartTimer from calling again.
                    return time > 0;
                }
                return false;
            });
        }

        public bool Validate()
        {
            // A blank or whitespace password flags the helper and leaves vm.Password unchanged.
            passwordHelper.HasError = string.IsNullOrWhiteSpace(password.Text);
            if (passwordHelper.HasError)
            {
                return false;
            }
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
            NApp.DisableBackButton = true;
            this.Reset();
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
            // Stops the running countdown at its next tick.
            cts.Cancel();
        }
    }
}
