/*
 * Barcode formats as single-bit flags, from Code128 = 1 up to Aztec = 4096. Formats combine with
 * bitwise OR, and Deafult, which is zero, sets no bit.
 */
using Xamarin.Forms;

namespace xam_barcode_scanner.Controls
{
    public enum XamBarcodeFormat
    {
        Deafult = 0,
        Code128 = 1,
        Code39 = 1 << 1,
        Code93 = 1 << 2,
        Codabar = 1 << 3,
        DataMatrix = 1 << 4,
        Ean13 = 1 << 5,
        Ean8 = 1 << 6,
        Itf = 1 << 7,
        QrCode = 1 << 8,
        UpcA = 1 << 9,
        UpcE = 1 << 10,
        Pdf417 = 1 << 11,
        Aztec = 1 << 12
    }
}
