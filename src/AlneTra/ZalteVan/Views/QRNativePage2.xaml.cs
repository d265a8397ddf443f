/*
 * Scans QR codes with the camera and acts on what they contain. When the page appears it shows one
 * of three panels: a login prompt when there is no customer id, a permission panel when camera
 * access is refused, or the scanner. The scanner is a camera view built at that point, and its
 * detection events pass the first barcode's text to OnScanResult. OnScanResult ignores a repeat of
 * the last code, sorts the code by type, and then confirms a bonus gain, opens the amount page, or
 * shows an error. Paths that stay on the page turn scanning back on, and OnDisappearing stops
 * scanning and removes the camera view.
 */
using System.Linq;
using System.Threading.Tasks;
using GoogleVisionBarCodeScanner;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AlneTra.ZalteVan.Services;
using AlneTra.Controls;
using AlneTra.Fonts;
using AlneTra.Models;
using AlneTra.Resources;
using Sharpnado.Tabs;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRNativePage2 : ContentPage
    {
        /// <summary>
        /// Last code handled. It starts empty, so an empty first result takes the repeat branch in
        /// OnScanResult.
        /// </summary>
        string previousResult = "";
        bool AlreadyRequested;
        public QRNativePage2()
        {
            InitializeComponent();            
        }

        public void OnScanResult(string result)
        {
            // A repeat of the last code only turns scanning back on. The unknown-type branch
            // leaves previousResult set, so rescanning the same bad code brings no second alert.
            if (result == previousResult)
            {
                Methods.SetIsScanning(true);
                return;
            }

            if (!string.IsNullOrEmpty(result))
            {
                previousResult = result;

                // The type lookup, alerts and navigation are queued on the main thread, so
                // OnScanResult returns before they finish.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var qrResult = QRHelper.GetQRType(previousResult);

                    if (qrResult == QRType.QRBonusGain)
                    {
                        var resultQR = await QRHelper.QRBonusGainConfirm(previousResult);
                        if (resultQR.IsSuccess)
                            await Shell.Current.GoToAsync("QRResultPage?amount=" + resultQR.Result);
                        else
                        {
                            await Shell.Current.DisplayAlert(AppResources.warningError, resultQR.Message, AppResources.warningAccept);
                            // Clearing the last code after a failed confirmation lets the same
                            // code be scanned and tried again.
                            previousResult = "";
                            Methods.SetIsScanning(true);
                        }

                    }
                    else if (qrResult == QRType.QRBonusSpent)
                    {
                        // Every '%' is swapped for '|', and the code is escaped, before it goes
                        // into the route query string; the receiving page swaps '|' back.
                        await Shell.Current.GoToAsync("QRGetAmountPage?qr=" + System.Uri.EscapeDataString(previousResult.Replace('%', '|')));
                    }
                    else
                    {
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
            // The tab host comes from the page's control template. When it is present, tab index 2
            // is set before the host is prepared.
            var container = GetTemplateChild("TabHost");
            if (container != null)
            {
                GlobalResources.Current.TabIndex = 2;
                (container as TabHostView).Prepare();
            }
            // A customer id of zero or less is treated as not logged in.
            if (ZalteVanServices.Fields.CustomerId <= 0)
            {
                stackNoLogin.IsVisible = true;
                stackNoPermission.IsVisible = false;
                stackQR.IsVisible = false;
            }
            else
            {
                if (await GotPermission())
                {
                    stackNoLogin.IsVisible = false;
                    stackNoPermission.IsVisible = false;
                    stackQR.IsVisible = true;

                    // A new camera view is built on each appearance with permission, because
                    // OnDisappearing clears qrContainer.
                    var CameraView1 = new CameraView();
                    CameraView1.HorizontalOptions = LayoutOptions.FillAndExpand;
                    CameraView1.VerticalOptions = LayoutOptions.FillAndExpand;
                    CameraView1.OnDetected += CameraView_OnDetected;
                    CameraView1.DefaultTorchOn = false;
                    CameraView1.VibrationOnDetected = false;
                    CameraView1.AutoStartScanning = true;
                    CameraView1.RequestedFPS = 30;

                    qrContainer.Children.Add(CameraView1);

                    Methods.SetIsScanning(true);
                }
                else
                {
                    stackNoLogin.IsVisible = false;
                    stackNoPermission.IsVisible = true;
                    stackQR.IsVisible = false;
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            try
            {
                GoogleVisionBarCodeScanner.Methods.SetIsScanning(false);
                this.stackQR.IsVisible = false;
                qrContainer.Children.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true at once if camera access is already granted. Otherwise it asks only once
        /// per page instance, and later calls return false without asking again.
        /// </summary>
        private async Task<bool> GotPermission()
        {
            if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>() != Xamarin.Essentials.PermissionStatus.Granted)
            {
                if (AlreadyRequested)
                    return false;

                AlreadyRequested = true;
                PermissionStatus status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();

                if (Device.RuntimePlatform == Device.Android)
                {
                    if (Application.Current.Properties.ContainsKey("RCAMERA"))
                    {
                        bool rCamera = (bool)Application.Current.Properties["RCAMERA"];
                    }
                }

                if (status != PermissionStatus.Granted)
                    return false;
            }
            return true;
        }

        private async void settingsButton_Clicked(object sender, System.EventArgs e)
        {
            // One button serves both panels and is told apart by its text. The login label goes to
            // the login route, and any other text opens the app's system settings.
            if ((sender as Button).Text == AppResources.btnLogin)
            {
                await Shell.Current.GoToAsync("//LoginPage");
                return;
            }

            AppInfo.ShowSettingsUI();
        }

        private void CameraView_OnDetected(object sender, OnDetectedEventArg e)
        {
            // A detection with no results is ignored. Otherwise only the first barcode's display
            // value is used.
            if (e.BarcodeResults == null || e.BarcodeResults.Count == 0)
                return;

            var first = e.BarcodeResults.First();
            OnScanResult(first.DisplayValue);
        }
    }
}
