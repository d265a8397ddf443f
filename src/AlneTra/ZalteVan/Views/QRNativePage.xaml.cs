/*
 * Runs a QR scan page that first checks login and camera permission, then shows one of three
 * panels (no login, no permission, scanner) and creates or restarts a native QR-only scanner view.
 * Each code the scanner reports goes to OnScanResult, which accepts it only while IsScanning is
 * set and it differs from previousResult, then on the main thread either confirms a bonus gain and
 * opens the result page, opens the amount page for a spend, or shows an error. OnDisappearing
 * stops the camera and unsubscribes; the next OnAppearing resubscribes and restarts it.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRNativePage : ContentPage
    {
        /// <summary>
        /// Built once on the first SetNativeScanner call and kept for the life of the page, so
        /// later appearances reuse it.
        /// </summary>
        private View _ScanView;
        private string previousResult = "";

        /// <summary>
        /// Cleared by the first accepted scan so further callbacks are dropped; set again by
        /// SetNativeScanner and by the failure branches of OnScanResult.
        /// </summary>
        private bool IsScanning;
        /// <summary>
        /// Limits the system camera prompt to one request per page instance; later appearances
        /// without a grant go straight to the no-permission panel.
        /// </summary>
        private bool AlreadyRequested;
        public QRNativePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first call builds the view, subscribes and adds it to qrContainer; later calls only
        /// resubscribe and restart the camera, undoing OnDisappearing.
        /// </summary>
        private void SetNativeScanner()
        {
            IsScanning = true;

            if (this._ScanView == null)
            {
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                {
                    xam_barcode_scanner.Controls.BarcodeScanView view = new xam_barcode_scanner.Controls.BarcodeScanView(xam_barcode_scanner.Controls.XamBarcodeFormat.QrCode);
                    view.OnBarcodeScanResult += OnScanResult;
                    _ScanView = view;
                }

                this._ScanView.VerticalOptions = LayoutOptions.FillAndExpand;
                this._ScanView.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.qrContainer.Children.Add(_ScanView);
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                {
                    (this._ScanView as xam_barcode_scanner.Controls.BarcodeScanView).OnBarcodeScanResult -= OnScanResult;
                    (this._ScanView as xam_barcode_scanner.Controls.BarcodeScanView).OnBarcodeScanResult += OnScanResult;
                    (this._ScanView as xam_barcode_scanner.Controls.BarcodeScanView).StartCamera?.Invoke(true);
                }
            }
        }

        public void OnScanResult(string result)
        {
            // The same code as the last accepted one is ignored, even after a return to the page;
            // a failed confirmation resets it, so that code can be scanned again to retry.
            if (result == previousResult) return;
            if(!this.IsScanning) return;
            // Cleared synchronously, before the posted async work, so codes read while the alert
            // or navigation is pending are ignored.
            this.IsScanning = false;

            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    // A vibration failure is only logged and does not stop the scan being
                    // processed.
                    Vibration.Vibrate(250);
                }
                catch(Exception ex)
                {
                    System.Console.WriteLine("vibration error, ex=" + ex.Message);
                }

                previousResult = result;
                // The alerts and Shell navigation run in this posted lambda; OnScanResult returns
                // as soon as it is queued.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    QRType type = QRHelper.GetQRType(this.previousResult);
                    // Only the gain branch replaces this default value.
                    AlneTra.Models.OperationResult<string> amount = new AlneTra.Models.OperationResult<string>();
                    switch (type)
                    {
                        case QRType.QRBonusGain:
                            // For example, a successful confirmation with Result "10" navigates to
                            // "QRResultPage?amount=10".
                            amount = await QRHelper.QRBonusGainConfirm(this.previousResult);
                            if (amount.IsSuccess)
                            {
                                //Gain avvenuta con successo, proseguo con navigation.
                                await Shell.Current.GoToAsync(nameof(Views.QRResultPage) + "?amount=" + amount.Result);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(AlneTra.Resources.AppResources.warningError, amount.Message, AlneTra.Resources.AppResources.warningAccept);
                                this.previousResult = "";
                                // Both resets are needed: without clearing previousResult the same
                                // code could not be rescanned after the alert.
                                this.IsScanning = true;
                            }

                            break;
                        case QRType.QRBonusSpent:
                            //Spent, l'utente deve inserire un importo
                            await Shell.Current.GoToAsync(nameof(Views.QRGetAmountPage) + "?qr=" + Uri.EscapeDataString(this.previousResult));
                            // previousResult is kept, so after returning here the same code is
                            // still ignored even though scanning restarts.
                            break;
                        default:
                            await Shell.Current.DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningReadQRError, AlneTra.Resources.AppResources.warningAccept);
                            // previousResult is not cleared here, so the same unrecognised code
                            // keeps being ignored; a different code is accepted.
                            this.IsScanning = true;
                            break;
                    }
                });
            }
            else
            {
                // IsScanning was already cleared above, so after an empty result scanning stays
                // stopped until the page appears again.
                System.Console.WriteLine("scan error: null result");
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The tab host comes from the control template; when it exists, the tab index is set
            // to 2 before Prepare is called.
            var tabHost = this.GetTemplateChild("TabHost");
            if (tabHost != null)
            {
                GlobalResources.Current.TabIndex = 2;
                (tabHost as Sharpnado.Tabs.TabHostView).Prepare();
            }

            // A CustomerId of zero or less counts as not logged in: neither the permission check
            // nor the scanner runs.
            if (Services.ZalteVanServices.Fields.CustomerId <= 0)
            {
                this.stackNoLogin.IsVisible = true;
                this.stackNoPermission.IsVisible = false;
                this.stackQR.IsVisible = false;
                return;
            }

            if(await GotPermission())
            {
                this.stackNoLogin.IsVisible = false;
                this.stackNoPermission.IsVisible = false;
                this.stackQR.IsVisible = true;
                this.SetNativeScanner();
            }
            else
            {
                this.stackNoLogin.IsVisible = false;
                this.stackNoPermission.IsVisible = true;
                this.stackQR.IsVisible = false;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (_ScanView != null)
            {
                // Cleared first so any result arriving while the camera stops is dropped.
                this.IsScanning = false;
                (this._ScanView as xam_barcode_scanner.Controls.BarcodeScanView).OnBarcodeScanResult -= OnScanResult;
                (this._ScanView as xam_barcode_scanner.Controls.BarcodeScanView).StartCamera?.Invoke(false);
            }
        }

        /// <summary>
        /// Returns true at once if access is already granted; otherwise asks once and returns
        /// whether that request was granted.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> GotPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                if (this.AlreadyRequested)
                {
                    return false;
                }

                this.AlreadyRequested = true;

                var results = await Permissions.RequestAsync<Permissions.Camera>();

                if (Device.RuntimePlatform == Device.Android)
                {
                    if (Application.Current.Properties.ContainsKey("RCAMERA"))
                    {
                        var requestedCameraPermissionAndroid = (bool)Application.Current.Properties["RCAMERA"];
                    }
                }

                if (results != PermissionStatus.Granted)
                {
                    return false;
                }

                return true;
            }

            return true;
        }

        private async void settingsButton_Clicked(object sender, EventArgs e)
        {
            // One handler serves both buttons and tells them apart by comparing the label with the
            // localized login text.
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
