/*
 * Shows a popup with an optional title, an optional description, a barcode view rendering the
 * given text and one accept button. The constructor fills the controls and stores the callback;
 * accepting closes the topmost popup, if one is open, and then runs the callback.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlneTra.Resources;
using ZXing.Net.Mobile.Forms;
using ZXing.Common;
using Rg.Plugins.Popup.Services;

namespace AlneTra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupQRDisplay : PopupPage
    {
        Action AcceptAction { get; set; }
        string PromptKey { get; set; }

        public PopupQRDisplay(string title, string description, string qrText, string acceptText = null, Action acceptAction = null)
        {
            InitializeComponent();

            PromptText.Text = title;

            Description.Text = description;

            // A null acceptText falls back to the localized Yes string, but an empty string is
            // kept.
            AcceptButton.Text = acceptText ?? AppResources.Yes;

            barcodeView.BarcodeValue = qrText;

            if (string.IsNullOrEmpty(description))
            {
                Description.IsVisible = false;
            }

            if (string.IsNullOrEmpty(title))
            {
                PromptText.IsVisible = false;
            }

            AcceptAction = acceptAction;
        }   
        async void OnAccept(object sender, EventArgs e)
        {
            // The callback runs even when the popup stack is already empty.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
            AcceptAction?.Invoke();
        }
    }
}
