/*
 * Shows a confirmation popup with a prompt text, optional accept and cancel buttons and an
 * optional "don't prompt again" checkbox. The constructor stores the key and callbacks. A button
 * tap saves the choice in Preferences under that key when the box is ticked, closes the top popup,
 * then runs the matching callback. On appearing it reports a page view tagged with the key.
 */
using AlneTra.Utility;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupConfirm
    {
        private Action AcceptAction { get; set; }
        private Action CancelAction { get; set; }

        private string PromptKey { get; set; }
        private bool ShowNeverPromptAgain { get; set; }

        public PopupConfirm(string promptKey, string promptText, bool showNeverPromptAgain = true, System.Action acceptAction = null, Action cancelAction = null, string acceptText = null, string cancelText = null)
        {
            InitializeComponent();
            this.PromptKey = promptKey;
            this.ShowNeverPromptAgain = showNeverPromptAgain;
            this.PromptText.Text = promptText;

            this.AcceptButton.Text = acceptText ?? AlneTra.Resources.AppResources.Yes;
            this.CancelButton.Text = cancelText ?? AlneTra.Resources.AppResources.No;

            // A button stays visible only when its own text is passed in, so with neither text
            // given no button shows.
            if (String.IsNullOrEmpty(acceptText)) AcceptButton.IsVisible = false;
            if (String.IsNullOrEmpty(cancelText)) CancelButton.IsVisible = false;

            // The checkbox and its label are shown or hidden together.
            chkDontPromptAgain.IsVisible = DontPromptAgain.IsVisible = ShowNeverPromptAgain;

            this.DontPromptAgain.Text = AlneTra.Resources.AppResources.DontPromptAgain;
            this.AcceptAction = acceptAction;
            this.CancelAction = cancelAction;
        }

        async void OnAccept(System.Object sender, System.EventArgs e)
        {
            // A null sender skips saving the choice. Ticking stores true here and false in
            // OnCancel, so the key records which answer was picked.
            if (sender != null)
            {
                if (chkDontPromptAgain.IsVisible && chkDontPromptAgain.IsChecked)
                {
                    Preferences.Set(this.PromptKey, true);
                }
            }

            // Pops only when a popup is open, and the callback runs after the popup has closed.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync();

            AcceptAction?.Invoke();
        }
        async void OnCancel(System.Object sender, System.EventArgs e)
        {
            if (sender != null)
            {
                if (chkDontPromptAgain.IsVisible && chkDontPromptAgain.IsChecked)
                {
                    Preferences.Set(this.PromptKey, false);
                }
            }

            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync();

            CancelAction?.Invoke();
        }

        private void DontPromptAgain_Tapped(object sender, EventArgs e)
        {
            // Tapping the label text toggles the checkbox, as a tap on the box itself would.
            chkDontPromptAgain.IsChecked = !chkDontPromptAgain.IsChecked;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Dictionary<string, string> values = new Dictionary<string, string>();
            values["PromptKey"] = PromptKey;
            // For this class the page name becomes "PagePopupConfirm", and PromptKey tells which
            // prompt was shown.
            TrackingManager.TrackPage("Page" + this.GetType().Name, values);
        }
    }
}
