// Stand-in for the barcode scanner view of xam_barcode_scanner (only XamBarcodeFormat is
// vendored here). A camera can't be had: the view shows nothing, and the headless phone's camera
// calls Read with the text of the code it sees.
using System;
using Xamarin.Forms;

namespace xam_barcode_scanner.Controls
{
    public class BarcodeScanView : View
    {
        bool scanning = true;

        public BarcodeScanView(XamBarcodeFormat format)
        {
            Format = format;
            StartCamera = on => scanning = on;
        }

        public XamBarcodeFormat Format { get; }

        public event Action<string> OnBarcodeScanResult;

        public Action<bool> StartCamera { get; set; }

        public bool Read(string text)
        {
            if (!scanning || OnBarcodeScanResult == null) return false;
            OnBarcodeScanResult(text);
            return true;
        }
    }
}
