// Stands in for the BarcodeScanner.XF package (namespace GoogleVisionBarCodeScanner). There is no
// camera: the phone's camera calls CameraView.Read with the text of the code it sees. As on a
// phone, a detection pauses scanning until Methods.SetIsScanning(true) turns it on again.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace GoogleVisionBarCodeScanner
{
    public enum BarcodeFormats
    {
        QRCode
    }

    public static class Methods
    {
        /// <summary>Whether camera views report what they see; shared by all of them.</summary>
        internal static bool IsScanning { get; private set; }

        /// <summary>The stand-in camera reads only QR codes, the format the app asks for.</summary>
        public static void SetSupportBarcodeFormat(BarcodeFormats barcodeFormats)
        {
        }

        public static void SetIsScanning(bool isScanning)
        {
            IsScanning = isScanning;
        }
    }

    public class CameraView : View
    {
        public event EventHandler<OnDetectedEventArg> OnDetected;

        public bool AutoStartScanning { get; set; }

        public bool DefaultTorchOn { get; set; }

        public bool VibrationOnDetected { get; set; }

        public float? RequestedFPS { get; set; }

        /// <summary>
        /// The phone's camera sees a QR code holding the text. While scanning is on, scanning is
        /// paused and OnDetected is raised with it; returns whether it was reported.
        /// </summary>
        public bool Read(string text)
        {
            if (!Methods.IsScanning)
                return false;

            Methods.SetIsScanning(false);
            var results = new List<BarcodeResult> { new BarcodeResult { DisplayValue = text } };
            OnDetected?.Invoke(this, new OnDetectedEventArg { BarcodeResults = results });
            return true;
        }
    }

    public class OnDetectedEventArg : EventArgs
    {
        public List<BarcodeResult> BarcodeResults { get; set; }
    }

    public class BarcodeResult
    {
        public string DisplayValue { get; set; }
    }
}

namespace GoogleVisionBarCodeScanner.Droid
{
    public static class RendererInitializer
    {
        // The phone's camera hands its codes to the camera views: nothing to set up.
        public static void Init()
        {
        }
    }
}

namespace BarcodeScanner.XF
{
    // The app imports this namespace too; the package keeps its types in GoogleVisionBarCodeScanner.
    internal static class NamespaceHolder
    {
    }
}
