/*
 * Runs a ZXing camera scanner for QR codes that is shown only when a customer id is set and camera
 * permission is granted. OnAppearing picks one of three states: a login prompt, a permission
 * prompt, or a freshly built scanner view. OnDisappearing removes that view, so each visit gets a
 * new view and a new timer token. Each decoded text is classified by QRHelper and then confirmed
 * and shown as an amount, passed on to an amount-entry page, or rejected with an alert.
 */
using Sharpnado.Shades;
using Syncfusion.XForms.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QRHelper = AlneTra.ZalteVan.QRHelper;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRPage : ContentPage
    {
        private ZXingScannerView scannerView;
        private CancellationTokenSource cancelTimer;

        private bool useTorch = false;
        public QRPage()
        {
            InitializeComponent();
        }

        private string previousResult = "";
        private void CreateNewScannerView()
        {
            qrContainer.Children.Clear();
            scannerView = null;

            // A new token for each view lets RemoveScannerView cancel the focus timer of this view
            // only, without affecting a view created on a later visit.
            cancelTimer = new CancellationTokenSource();
            scannerView = new ZXingScannerView
            {
                Options = new MobileBarcodeScanningOptions
                {
                    PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.QR_CODE },
                    TryHarder = true
                }
            };

            scannerView.OnScanResult += ScannerView_OnScanResult;

            qrContainer.Children.Add(scannerView);
            
            qrViewLabel.IsVisible = true;
            qrView.IsVisible = true;

            scannerView.IsScanning = true;

            // The token is copied to a local so the timer checks the token of the view it was
            // started for, even after cancelTimer is replaced by a later call.
            var cts = cancelTimer;
            // Both paths return false, so this runs once, one second after scanning starts.
            // Autofocus and the torch setting are applied then rather than straight away.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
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
            if (scannerView != null)
            {
                // Cancelling first stops a pending timer callback from running after scannerView
                // is set to null below, since that callback reads the field.
                cancelTimer.Cancel();

                qrContainer.Children.Clear();
                
                qrViewLabel.IsVisible = false;
                qrView.IsVisible = false;

                scannerView.IsScanning = false;
                scannerView.IsAnalyzing = false;
                scannerView = null;
            }
        }

        private void ScannerView_SizeChanged(object sender, EventArgs e)
        {
            // The resolution selector is swapped while the view is disabled, and scanning is
            // switched back on after it is re-enabled.
            scannerView.IsEnabled = false;
            scannerView.Options.CameraResolutionSelector = SelectLowestResolutionMatchingDisplayAspectRatio;
            scannerView.IsEnabled = true;
            scannerView.IsScanning = true;
        }

        /// <summary>
        /// Keeps only resolutions whose width/height ratio is within 0.1 of the view's ratio and
        /// takes the one whose height is nearest the view's width. Returns null if none match. For
        /// a 360x640 view the target ratio is 0.5625. Candidates 1080x1920 (height diff 1280) and
        /// 480x854 (diff 494) both match, so 480x854 is chosen.
        /// </summary>
        public CameraResolution SelectLowestResolutionMatchingDisplayAspectRatio(List<CameraResolution> availableResolutions)
        {
            CameraResolution result = null;

            var aspectTolerance = 0.1;
            var displayOrientationHeight = scannerView.Height;
            var displayOrientationWidth = scannerView.Width;

            var targetRatio = displayOrientationWidth / displayOrientationHeight;

            var targetHeight = displayOrientationWidth;
            var minDiff = double.MaxValue;

            // Because the list is ordered widest first and the comparison is strict, the wider
            // resolution wins when two are equally close.
            foreach (var r in availableResolutions.OrderByDescending(x => x.Width).Where(r => Math.Abs((r.Width / (double)r.Height) - targetRatio) < aspectTolerance))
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
            // The scanner raises results repeatedly while a code stays in view, so the same text
            // would otherwise trigger navigation or a confirmation call again. previousResult is
            // reset only when a confirmation fails, so that code can be scanned again to retry.
            if (result.Text == previousResult)
                return;
            previousResult = result.Text;

            // The rest of the handling runs on the main thread, where the Shell navigation and
            // alerts are shown.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var type = QRHelper.GetQRType(result.Text);
                if (type == QRType.QRBonusGain)
                {
                    // A bonus-gain code is confirmed first. On success, the returned amount is
                    // passed to the result page as a query value.
                    var operationResult = await QRHelper.QRBonusGainConfirm(result.Text);
                    if (operationResult.IsSuccess)
                        await Shell.Current.GoToAsync($"{"QRResultPage"}?{"amount"}={operationResult.Result}");
                    else
                    {
                        await Shell.Current.DisplayAlert(AlneTra.Resources.AppResources.warningError, operationResult.Message, AlneTra.Resources.AppResources.warningAccept);
                        previousResult = "";
                    }
                }
                else if (type == QRType.QRBonusSpent)
                {

                    // The raw QR text is escaped so that it stays a single query value even if it
                    // contains characters such as & or ?.
                    await Shell.Current.GoToAsync($"{"QRGetAmountPage"}?{"qr"}={Uri.EscapeDataString(result.Text)}");

                }
                else
                    await Shell.Current.DisplayAlert(AlneTra.Resources.AppResources.warningError, AlneTra.Resources.AppResources.warningReadQRError, AlneTra.Resources.AppResources.warningAccept);
            });

        }


        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var tabStrip = base.GetTemplateChild("TabHost");
            if (tabStrip != null)
                (tabStrip as Sharpnado.Tabs.TabHostView).Prepare();

            // A customer id of zero or less is treated as not logged in, so the scanner is not
            // created.
            if (Carousel.Services.CarouselServices.Fields.CustomerId <= 0)
            {
                stackNoLogin.IsVisible = true;
                stackNoPermission.IsVisible = false;
                qrViewLabel.IsVisible = false;
                qrView.IsVisible = false;

            }
            else if (await GotPermission())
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

                // Removes any scanner view left in the container, so no camera view stays behind
                // the permission prompt.
                qrContainer.Children.Clear();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            RemoveScannerView();
        }

        private bool AlreadyRequested = false;
        /// <summary>
        /// The system prompt is shown at most once per page instance. On later visits a denied
        /// status returns false at once, leaving the permission panel, whose button opens the app
        /// settings.
        /// </summary>
        private async Task<bool> GotPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                if (AlreadyRequested)
                    return false;

                AlreadyRequested = true;

                var status2 = await Permissions.RequestAsync<Permissions.Camera>();
                if (status2 != PermissionStatus.Granted)
                    return false;

                return true;
            }
            return true;
        }

        async void settingsButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // One handler serves both prompt buttons. A button whose text equals the localized
            // login label goes to the login page. Any other opens the app's settings screen.
            if ((sender as Button).Text == AlneTra.Resources.AppResources.btnLogin)
                await Shell.Current.GoToAsync($"//LoginPage");
            else
                AppInfo.ShowSettingsUI();
        }



        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Opens the amount page with no qr parameter.
            await Shell.Current.GoToAsync($"{"QRGetAmountPage"}");

        }
    }
}
