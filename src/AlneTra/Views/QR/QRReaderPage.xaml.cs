/*
 * Scans QR codes with ZXing in a modal page, shows each decoded text in an alert and stops
 * scanning after a read. Scanning and a "Backwards" message subscription are active only while the
 * page is visible. A shared modal counter rises on appearing and falls on disappearing. The page
 * closes only through a busy-guarded modal pop.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;

namespace AlneTra.Views.QR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRReaderPage : ContentPage
    {
        public QRReaderPage()
        {
            InitializeComponent();
            // TryHarder and TryInverted widen detection, only QR codes are accepted, and
            // continuous scans are spaced 2000 ms apart.
            _scanView.Options = new MobileBarcodeScanningOptions{
                TryHarder = true,
                TryInverted = true,
                PossibleFormats = new List<ZXing.BarcodeFormat>
                {
                ZXing.BarcodeFormat.QR_CODE,
                },
                DelayBetweenContinuousScans = 2000
            };
        }


        public void Handle_OnScanResult (ZXing.Result result)
        {
            // The alert and the IsScanning change are UI work, so both run on the main thread.
            Device.BeginInvokeOnMainThread (async () => {
                // Stop analysis until we navigate away so we don't keep reading barcodes
                _scanView.IsScanning = false;

                await DisplayAlert("Scanned result", result.Text, "OK");
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Any "Backwards" string message closes the page as Cancel does, and OnDisappearing
            // removes the subscription so a hidden page ignores it.
            MessagingCenter.Subscribe<string>(this, "Backwards", sender =>
            {
                Cancel_Clicked(sender, new EventArgs());
            });

            NApp.ModalCount++;
            _scanView.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<string>(this, "Backwards");

            NApp.ModalCount--;
            _scanView.IsScanning = false;
        }

        /// <summary>
        /// Returning true swallows the hardware back button, leaving Cancel_Clicked as the way out.
        /// </summary>
        protected override bool OnBackButtonPressed() { return true; }
       

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            // IsBusy blocks a second tap or message during the pop from popping another modal.
            if (!Shell.Current.IsBusy)
            {
                Shell.Current.IsBusy = true;
                await Shell.Current.Navigation.PopModalAsync();
                Shell.Current.IsBusy = false;
            }
        }  

    }
}
