/*
 * Runs a camera QR scanner inside a Shell page and routes each newly read code by its type.
 * OnAppearing picks one of three states: a login prompt when no customer id is set, a permission
 * notice when the camera is refused, or a live scanner built by CreateNewScannerView. Scan results
 * arrive off the UI thread, are de-duplicated through previousResult, and then either confirm a
 * bonus gain, open the amount page for a bonus spend, or show an error. OnDisappearing tears the
 * scanner down and cancels its pending startup timer.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;
using System.Linq;
using System.Threading;
using Xamarin.Essentials;
using AlneTra.ZalteVan.Models;
using AlneTra.ZalteVan.Services;
using AlneTra.Models;
using AlneTra.Resources;
using System.Threading.Tasks;
using ZXing;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class QRPage : ContentPage
    {
        /// <summary>
        /// Text of the last code acted on; while it matches the current scan, results are ignored.
        /// </summary>
        private string previousResult = "";
        private ZXingScannerView scannerView;
        /// <summary>
        /// Replaced for every new scanner view and cancelled in RemoveScannerView, so that view's
        /// delayed focus and torch step is skipped.
        /// </summary>
        private CancellationTokenSource cancelTimer;
        /// <summary>
        /// Read by the startup timer one second after the scanner view is created.
        /// </summary>
        private bool useTorch;
        /// <summary>
        /// Keeps the camera permission prompt to at most one request per page instance.
        /// </summary>
        private bool AlreadyRequested;

        public QRPage ()
		{
			InitializeComponent ();
        }

        /// <summary>
        /// Rebuilds the scanner from scratch, restricted to QR codes, and drops any previous view
        /// from the container.
        /// </summary>
        private void CreateNewScannerView()
        {
            qrContainer.Children.Clear();
            scannerView = null;
            cancelTimer = new CancellationTokenSource();

            scannerView = new ZXingScannerView();

            scannerView.OnScanResult += ScannerView_OnScanResult;
            scannerView.Options = new MobileBarcodeScanningOptions()
            {
                PossibleFormats = new List<BarcodeFormat>
                {
                    ZXing.BarcodeFormat.QR_CODE,
                },
                TryHarder = true
            };

            qrContainer.Children.Add(scannerView);
            qrViewLabel.IsVisible = true;
            qrView.IsVisible = true;

            scannerView.IsScanning = true;

            // The timer captures this source rather than the field, so a later rebuild cannot
            // change which source this timer checks.
            CancellationTokenSource cts = cancelTimer;
            // Returning false makes this a one-shot callback that fires once, after one second.
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                if (cts.IsCancellationRequested)
                    return false;

                scannerView.AutoFocus();
                scannerView.IsTorchOn = useTorch;
                return false;
            });
        }

        private void RemoveScannerView()
        {
            // Makes repeated calls, or a call before any scanner exists, a no-op.
            if (scannerView == null)
                return;

            cancelTimer.Cancel();
            qrContainer.Children.Clear();
            qrViewLabel.IsVisible = false;
            qrView.IsVisible = false;

            scannerView.IsScanning = false;
            scannerView.IsAnalyzing = false;
            scannerView = null;
        }

        private void ScannerView_SizeChanged(object sender, EventArgs e)
        {
            scannerView.IsEnabled = false;
            // The view is disabled and re-enabled around the change so that the new resolution
            // selector takes effect.
            scannerView.Options.CameraResolutionSelector = SelectLowestResolutionMatchingDisplayAspectRatio;
            scannerView.IsEnabled = true;
            scannerView.IsScanning = true;
        }

        /// <summary>
        /// Keeps the resolutions whose width/height ratio is within 0.1 of the view's ratio and,
        /// among them, picks the one whose height is closest to the view width. For example, an
        /// 800x450 view gives a target of about 1.78; 1280x720 and 1920x1080 both pass, and 720 is
        /// 80 from 800 versus 280, so 1280x720 is chosen. Returns null if none pass the filter.
        /// </summary>
        public CameraResolution SelectLowestResolutionMatchingDisplayAspectRatio(List<CameraResolution> availableResolutions)
        {
            CameraResolution result = null;

            // Parameter fine tune to 0.1 for a more accurate aspect ratio match
            double aspectTolerance = 0.1;

            // Width and height are read crosswise here, so the target ratio is view width over
            // view height.
            double displayOrientationHeight = scannerView.Width;
            double displayOrientationWidth = scannerView.Height;

            double targetRatio = displayOrientationHeight / displayOrientationWidth;

            double targetHeight = displayOrientationHeight;
            double minDiff = Double.MaxValue;

            // Candidates are visited widest first and only a strictly smaller difference replaces
            // the choice, so on a tie the wider resolution wins.
            foreach (var r in availableResolutions.OrderByDescending(x => x.Width).Where(r => Math.Abs((double)r.Width / (double)r.Height - targetRatio) < aspectTolerance))
            {
                if (Math.Abs(r.Height - targetHeight) < minDiff)
                {
                    minDiff = Math.Abs(r.Height - targetHeight);
                    result = r;
                }
            }

            return result;
        }

        private void ScannerView_OnScanResult(Result result)
        {
            // The scanner reports the same code on every analysed frame; only a change of text is
            // acted on. previousResult is reset only when a confirmation fails, so that code can
            // be scanned again to retry.
            if (result.Text == previousResult)
                return;

            previousResult = result.Text;

            // The scanner callback is not on the UI thread, so alerts and navigation are
            // marshalled there.
            Device.BeginInvokeOnMainThread(async () =>
            {
                QRType qr = QRHelper.GetQRType(result.Text);
                
                if (qr == QRType.QRBonusGain)
                {
                    OperationResult<string> ret = await QRHelper.QRBonusGainConfirm(result.Text);

                    if (ret.IsSuccess)
                    {
                        // The confirmed amount returned by the helper is handed to the result page
                        // in the route query.
                        await Shell.Current.GoToAsync($"QRResultPage?amount={ret.Result}");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(AppResources.warningError, ret.Message, AppResources.warningAccept);
                        previousResult = "";
                    }
                }
                else if (qr == QRType.QRBonusSpent)
                {
                    // The raw QR text is escaped before it is placed in the route query.
                    await Shell.Current.GoToAsync($"QRGetAmountPage?qr={Uri.EscapeDataString(result.Text)}");
                }
                else
                {
                    // previousResult is left set here, so the same unrecognised code does not
                    // raise the alert again.
                    await Shell.Current.DisplayAlert(AppResources.warningError, AppResources.warningReadQRError, AppResources.warningAccept);
                }
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The tab host is looked up in the page template and prepared only when it is present.
            var host = GetTemplateChild("TabHost");
            if (host != null)
            {
                (host as global::Sharpnado.Tabs.TabHostView).Prepare();
            }

            // A customer id of zero or less counts as logged out.
            if (ZalteVanServices.Fields.CustomerId <= 0)
            {
                stackNoLogin.IsVisible = true;
                stackNoPermission.IsVisible = false;
                qrViewLabel.IsVisible = false;
                qrView.IsVisible = false;
            }
            else
            {
                if (await GotPermission())
                {
                    stackNoLogin.IsVisible = false;
                    stackNoPermission.IsVisible = false;
                    qrViewLabel.IsVisible = true;
                    qrView.IsVisible = true;

                    CreateNewScannerView();
                }
                else
                {
                    stackNoLogin.IsVisible = false;
                    stackNoPermission.IsVisible = true;
                    qrViewLabel.IsVisible = false;
                    qrView.IsVisible = false;
                    // Clears any scanner left over from an earlier appearance.
                    qrContainer.Children.Clear();
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops the camera whenever the page leaves the screen; OnAppearing builds a fresh
            // one.
            RemoveScannerView();
        }
        
        private async Task<bool> GotPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (status != PermissionStatus.Granted)
            {
                // After one request has been made, later denials return false without prompting
                // again.
                if (AlreadyRequested) 
                    return false;

                AlreadyRequested = true;
                status = await Permissions.RequestAsync<Permissions.Camera>();

                if (Device.RuntimePlatform == Device.Android && 
                    Application.Current.Properties.ContainsKey("RCAMERA"))
                {
                    bool askPermission = (bool)Application.Current.Properties["RCAMERA"];
                }

                if (status != PermissionStatus.Granted)
                {
                    return false;
                }
            }

            return true;
        }

        private async void settingsButton_Clicked(object sender, EventArgs e)
        {
            // One handler serves both notices; the button's caption decides whether to open login
            // or the app's system settings.
            if ((sender as Button).Text == AppResources.btnLogin)
            {
                await Shell.Current.GoToAsync($"//LoginPage");
            }
            else
            {
                AppInfo.ShowSettingsUI();
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Opens the amount page with no qr parameter, unlike the bonus-spend path.
            await Shell.Current.GoToAsync($"QRGetAmountPage");
        }
    }
}
