/*
 * Shows one of three panels depending on login state and camera permission, and when both allow
 * it, hosts a native QR scanner. On appearing, the page checks the customer id, then camera
 * permission, which is requested at most once per page instance, and then creates or restarts the
 * scanner view. Each scan result goes through OnScanResult, which uses IsScanning and
 * previousResult to accept one code at a time. It classifies the code with QRHelper and then
 * confirms a bonus gain, opens the amount entry page, or shows an error. OnDisappearing detaches
 * the handler and stops the camera; the settings button either goes to login or opens the system
 * settings.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using QRHelper = AlneTra.ZalteVan.QRHelper;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.ViewModels;
using AlneTra.Models;
using AlneTra.ViewModels;
using Rg.Plugins.Popup.Extensions;
using xam_barcode_scanner.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRNativePage : ContentPage
    {
        /// <summary>
        /// Created once, on the first SetNativeScanner call, and kept for the page's lifetime, so
        /// later appearances only rewire and restart it.
        /// </summary>
        View _ScanView;
        /// <summary>
        /// Gate for scan results. It is set true when the scanner starts and after a failed or
        /// unrecognised code, and set false once a code is accepted or the page disappears.
        /// </summary>
        bool IsScanning;
        String previousResult = "";
        /// <summary>
        /// Once the permission prompt has been shown, later checks on this page return false
        /// without prompting again while permission is still not granted.
        /// </summary>
        bool AlreadyRequested;

        public QRNativePage()
        {
            InitializeComponent();
        }

        void SetNativeScanner()
        {
            IsScanning = true;
            if (this._ScanView == null)
            {
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                {
                    _ScanView = new BarcodeScanView(XamBarcodeFormat.QrCode);
                    ((BarcodeScanView)_ScanView).OnBarcodeScanResult += OnScanResult;
                }

                _ScanView.VerticalOptions = LayoutOptions.FillAndExpand;
                _ScanView.HorizontalOptions = LayoutOptions.FillAndExpand;
                qrContainer.Children.Add(_ScanView);
            } else
            {
                // Removing the handler before adding it keeps exactly one subscription, so a
                // single scan is never handled twice. StartCamera(true) restarts the camera that
                // OnDisappearing stopped.
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                {
                    ((BarcodeScanView)_ScanView).OnBarcodeScanResult -= OnScanResult;
                    ((BarcodeScanView)_ScanView).OnBarcodeScanResult += OnScanResult;
                    ((BarcodeScanView)_ScanView).StartCamera?.Invoke(true);
                }
            }
        }

        public void OnScanResult(string result)
        {
            // Repeats of the last accepted code are dropped, so a QR held in front of the camera
            // fires only once; previousResult is reset only when a confirmation fails, so that
            // code can be scanned again to retry.
            if (result == previousResult)
                return;
            if (IsScanning == false)
                return;
            // This is cleared before the async work so that codes read while an alert or
            // navigation is pending are ignored. A successful bonus gain or spend leaves it false
            // until SetNativeScanner runs again on reappearing.
            IsScanning = false;
            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    // A vibration failure is only logged and does not stop the code from being
                    // handled.
                    Vibration.Vibrate(250);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("vibration error, ex=" + ex.Message);
                }
                previousResult = result;
                // The classification, confirmation, alerts and Shell navigation are posted to the
                // main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    var QRtype = QRHelper.GetQRType(previousResult);
                    if (QRtype == QRType.QRBonusGain)
                    {
                        //va a api para ejecutar la confirmación del cambio a bono. 


                        OperationResult<string> confirmResult = await QRHelper.QRBonusGainConfirm(previousResult);
                        if (confirmResult.IsSuccess)
                        {
                            //When the result is success variable confirmResult.Result has the amount won 
                            await Shell.Current.GoToAsync($"QRResultPage?amount={confirmResult.Result}");
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(AlneTra.Resources.AppResources.warningError, confirmResult.Message, AlneTra.Resources.AppResources.warningAccept);
                            previousResult = "";
                            IsScanning = true;
                        }
                    }
                    else if (QRtype == QRType.QRBonusSpent)
                    {
                        // The QR text is escaped and passed to the amount entry page as the qr
                        // query parameter.
                        await Shell.Current.GoToAsync($"QRGetAmountPage?qr={Uri.EscapeDataString(previousResult)}");
                    }
                    else
                    {
                        // For an unrecognised code, scanning resumes but previousResult is kept,
                        // so the same code stays ignored until a different one is read.
                        await Shell.Current.DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningReadQRError, AlneTra.Resources.AppResources.warningAccept);
                        IsScanning = true;
                    }

                });
            }
            else
                System.Console.WriteLine("scan error: null result");
        }



        /// <summary>
        /// The login check comes first, so camera permission is never requested while no customer
        /// is logged in.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // If the control template has a TabHost, the current tab index is set to 2 before the
            // host is prepared.
            var host = GetTemplateChild("TabHost");
            if (host != null)
            {
                GlobalResources.Current.TabIndex = 2;
                global::Extensions.Prepare(host as Sharpnado.Tabs.TabHostView);
            }

            // A customer id of zero or less is treated as not logged in.
            if (CarouselServices.Fields.CustomerId <= 0)
            {
                stackNoLogin.IsVisible = true;
                stackNoPermission.IsVisible = false;
                stackQR.IsVisible = false;
            }
            else if (await GotPermission() == true)
            {
                stackNoLogin.IsVisible = false;
                stackNoPermission.IsVisible = false;
                stackQR.IsVisible = true;
                SetNativeScanner();
            }
            else
            {
                stackNoLogin.IsVisible = false;
                stackNoPermission.IsVisible = true;
                stackQR.IsVisible = false;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This only acts if the scanner was ever created, and it clears IsScanning so that
            // late callbacks are dropped.
            if (this._ScanView != null)
            {
                IsScanning = false;
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                {
                    ((BarcodeScanView)_ScanView).OnBarcodeScanResult -= OnScanResult;
                    ((BarcodeScanView)_ScanView).StartCamera?.Invoke(false);
                }
            }
        }

        /// <summary>
        /// If permission is already granted, this returns true without prompting. For example, if
        /// the user denies the first prompt, this returns false then and again on later
        /// appearances, until permission is granted elsewhere and CheckStatusAsync reports Granted.
        /// </summary>
        private async Task<bool> GotPermission()
        {

            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                if (!AlreadyRequested)
                {
                    AlreadyRequested = true;

                    var shareCameraPermission = await Permissions.RequestAsync<Permissions.Camera>();
                    if (Device.RuntimePlatform == Device.Android)
                        if (Application.Current.Properties.ContainsKey("RCAMERA"))
                        {
                            _ = (bool)Application.Current.Properties["RCAMERA"];
                        }

                    if (shareCameraPermission != PermissionStatus.Granted)
                    {
                        return false;
                    }
                    else
                    {

                        return true;
                    }
                }
                else
                {
                    return false;
                }

            }
            else
            {

                return true;
            }
        }

        private async void settingsButton_Clicked(object sender, EventArgs e)
        {
            // The branch is chosen by the button's text. If it matches the login resource string,
            // the page navigates to the absolute LoginPage route; any other text opens the app's
            // system settings page.
            if ((sender as Button).Text == AlneTra.Resources.AppResources.btnLogin)
            {
                await Shell.Current.GoToAsync("//LoginPage");
            }
            else
            {
                AppInfo.ShowSettingsUI();
            }
        }

    }
}
