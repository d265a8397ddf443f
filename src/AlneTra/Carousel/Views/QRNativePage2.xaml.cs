/*
 * Shows one of three panels depending on whether a customer is signed in and whether camera access
 * is granted, and in the scanning case hosts a barcode camera view. Each detection passes its
 * first barcode's text to OnScanResult, which sorts the code by QR type and then navigates, shows
 * an alert, or resumes scanning through Methods.SetIsScanning. The camera view is built in
 * OnAppearing and removed in OnDisappearing, so each visit starts with a new one. Two fields keep
 * state across scans and visits: the last handled code and whether the permission prompt was
 * already shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Linq;
using GoogleVisionBarCodeScanner;

using AlneTra;
using QRHelper = AlneTra.ZalteVan.QRHelper;
using AlneTra.Services;
using AlneTra.Models;
using AlneTra.Resources;
using AlneTra.Controls;
using AlneTra.Fonts;
using System.Runtime.CompilerServices;
using AlneTra.Carousel.Services;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRNativePage2 : ContentPage
    {
        /// <summary>
        /// Last non-empty code handed to processing; the main-thread callback reads this field
        /// rather than the parameter, and a failed bonus-gain confirmation clears it.
        /// </summary>
        String previousResult = "";

        /// <summary>
        /// Becomes true once the system camera prompt has been shown and is never reset here, so
        /// later visits with access still denied show the no-permission panel without prompting
        /// again.
        /// </summary>
        bool AlreadyRequested = false;

        public QRNativePage2()
        {
            InitializeComponent();
        }
        public void OnScanResult(string result)
        {
            
            // A repeat of the last handled code is dropped and scanning resumes, so a code held in
            // front of the camera is processed once per change of value; previousResult is reset
            // only when a confirmation fails, so that code can be scanned again to retry.
            if (result == previousResult) {
                Methods.SetIsScanning(true);
                return; 
            }
            // A null or empty value is not processed; scanning simply resumes.
            if(!string.IsNullOrEmpty(result))
            {
                previousResult = result;
                // Runs on the main thread because it shows alerts and navigates through Shell; on
                // both navigation paths scanning is not resumed here.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    QRType qrType = QRHelper.GetQRType(previousResult);
                    if (qrType == QRType.QRBonusGain)
                    {
                        var resultConfirm = await QRHelper.QRBonusGainConfirm(previousResult);
                        if (resultConfirm.IsSuccess)
                        {
                            // The confirmed amount travels to the result page as a query
                            // parameter.
                            await Shell.Current.GoToAsync($"QRResultPage?amount={resultConfirm.Result}");
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(AppResources.warningError, resultConfirm.Message, AppResources.warningAccept);
                            previousResult = "";
                            Methods.SetIsScanning(true);
                        }
                    }
                    else if (qrType == QRType.QRBonusSpent)
                    {
                        // The raw code is escaped so characters such as & or = inside it cannot
                        // break the query string.
                        await Shell.Current.GoToAsync($"QRGetAmountPage?qr={Uri.EscapeDataString(previousResult)}");
                    }
                    else
                    {
                        // previousResult keeps this unrecognised code, so holding the same code up
                        // again is skipped by the repeat check until a different one is read.
                        await Shell.Current.DisplayAlert(AppResources.warningError, AppResources.warningReadQRError, AppResources.warningAccept);
                        Methods.SetIsScanning(true);
                    }

                });
            }
            else
            {
                Methods.SetIsScanning(true);
            }
        }
        
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var control = GetTemplateChild("TabHost");
            if (control != null)
            {
                GlobalResources.Current.TabIndex = 2;
                (control as Sharpnado.Tabs.TabHostView).Prepare();
            }

            // Sign-in is checked before permission, so a signed-out user is never prompted for the
            // camera; exactly one of the three panels ends up visible.
            if (CarouselServices.Fields.CustomerId <= 0)
            {
                stackNoLogin.IsVisible = true;
                stackNoPermission.IsVisible = false;
                stackQR.IsVisible = false;
            }
            else if (await GotPermission())
            {
                stackNoLogin.IsVisible = false;
                stackNoPermission.IsVisible = false;
                stackQR.IsVisible = true;

                // A new view is created on every appearance because OnDisappearing empties the
                // container.
                CameraView camView = new CameraView();
                camView.HorizontalOptions = LayoutOptions.FillAndExpand;
                camView.VerticalOptions = LayoutOptions.FillAndExpand;
                camView.OnDetected += CameraView_OnDetected;
                camView.DefaultTorchOn = false; 
                camView.VibrationOnDetected = false;
                camView.AutoStartScanning = true;
                camView.RequestedFPS = 30;
                qrContainer.Children.Add(camView);

                Methods.SetIsScanning(true);
            }
            else
            {
                stackNoLogin.IsVisible = false;
                stackNoPermission.IsVisible = true;
                stackQR.IsVisible = false;
            }

        }
        /// <summary>
        /// Stops scanning and removes the camera view so it does not stay active off screen; any
        /// exception is swallowed so leaving the page cannot throw.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            try
            {
                Methods.SetIsScanning(false);
                stackQR.IsVisible = false;
                qrContainer.Children.Clear();
            }
            catch
            {
            }
        }
        private async Task<bool> GotPermission()
        {
            // The prompt is attempted only when access is not already granted and only once per
            // page instance.
            if ((await Permissions.CheckStatusAsync<Permissions.Camera>()) != PermissionStatus.Granted)
            {

                if (AlreadyRequested)
                    return false;

                AlreadyRequested = true;
                PermissionStatus ret = await Permissions.RequestAsync<Permissions.Camera>();
                if (Device.RuntimePlatform == Device.Android && Application.Current.Properties.ContainsKey("RCAMERA"))
                {
                    _ = (bool)Application.Current.Properties["RCAMERA"];
                }

                if (ret != PermissionStatus.Granted)
                    return false;
                else
                    return true;
            }
            else
                return true;
        }
        async void settingsButton_Clicked(object sender, EventArgs e)
        {
            // One handler serves both fallback panels; the button's text decides between the login
            // route and the app's system settings, where camera access can be granted.
            if ((sender as Button).Text == AppResources.btnLogin)
            {
                await Shell.Current.GoToAsync("//LoginPage");
            }
            else
                AppInfo.ShowSettingsUI();
        }

        private void CameraView_OnDetected(object sender, OnDetectedEventArg e)
        {
            // Detections with no barcodes are ignored; otherwise only the first result is used.
            if (e.BarcodeResults == null || e.BarcodeResults.Count == 0)
            {
                return;
            }
            BarcodeResult result = e.BarcodeResults.First();

            OnScanResult(result.DisplayValue);
        }
    }
}
