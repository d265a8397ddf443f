/*
 * Sizes the barcode view and, when the read button is tapped, opens a QR reader page only after
 * camera permission is confirmed. ReadQR_Clicked awaits GotPermission first. GotPermission checks
 * the permission, asks for it if missing, and on denial shows an alert whose form depends on an
 * "RCAMERA" flag read on Android.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Resources;
using AlneTra.Views.QR;

namespace AlneTra.Views
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRPage : ContentPage
    {

        public QRPage()
        {
            InitializeComponent();
            barcodeView.BarcodeOptions.Width = 300;
            barcodeView.BarcodeOptions.Height = 300;
        }

        async void ReadQR_Clicked(object sender, System.EventArgs e)
        {
            if (await GotPermission())
            {
                // IsBusy guards against a second tap pushing another reader page while one push is
                // still in progress.
                if (Shell.Current.IsBusy) return;
                Shell.Current.IsBusy = true;
                ShellNavigationState state = Shell.Current.CurrentState;
                await Shell.Current.Navigation.PushModalAsync(new QRReaderPage());
                Shell.Current.IsBusy = false;
            }
        }

        private async Task<bool> GotPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Camera>();

                bool rCamera = false;
                if (Device.RuntimePlatform == "Android")
                {
                    // Only a stored "RCAMERA" value of false makes rCamera true. A missing key
                    // reads as true, so rCamera is false and the plain OK alert is shown.
                    rCamera = !(Application.Current.Properties.ContainsKey("RCAMERA") ? (bool)Application.Current.Properties["RCAMERA"] : true);
                }


                if (status != PermissionStatus.Granted)
                {
                    if (rCamera)
                    {
                        // DisplayAlert returns true when the settings button is tapped, which
                        // opens the app's settings page.
                        if (await DisplayAlert(AppResources.warningError, AppResources.CameraPermissionRequired, AppResources.GoToSettings, AppResources.CancelText))
                        {
                            AppInfo.ShowSettingsUI();
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.warningError, AppResources.CameraPermissionRequired, AppResources.OKText);
                    }

                    return false;
                }

                return true;
            }

            // Permission was already granted, so no prompt is shown.
            return true;
        }
    }
}
