/*
 * Shows a modal popup with a rotator of image or text-and-image pages and up to two buttons. It is
 * built either from a single prompt or from a prepared PopupData, and both constructors end in
 * Init, which wires the buttons and callbacks. Accept and Cancel close the topmost popup and then
 * pass the rotator's selected index to the matching callback. A button tap can also store a
 * preference flag under the popup's id, unless the popup is meant to keep showing.
 */
namespace AlneTra.Controls {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PopupImage : Rg.Plugins.Popup.Pages.PopupPage {
		
		private System.Action<int> AcceptAction;
		private System.Action<int> CancelAction;
		private string PromptKey;
		private readonly bool KeepShowing;
		public PopupImage(string promptKey, string promptText, string imageName, bool keepShowing, System.Action<int> acceptAction = null, System.Action<int> cancelAction = null, string acceptText = null, string cancelText = null) {
			this.InitializeComponent();
			// Whitespace or null prompt text yields an image-only page, otherwise text and image.
			var type = string.IsNullOrWhiteSpace (promptText) ? global::AlneTra.ViewModels.Main.PopupType.Image : global::AlneTra.ViewModels.Main.PopupType.TextAndImage ;
			this.PopupData = new global::AlneTra.ViewModels.Main.PopupData (promptKey, new System.Collections.Generic.List<global::AlneTra.ViewModels.Main.PopupDataPage> {
				new global::AlneTra.ViewModels.Main.PopupDataPage (promptText, imageName, 0)
			}, type, 0, 0, null, false);
			// The single-page popup has nothing to navigate, so dots, autoplay, looping and
			// swiping are all turned off.
			this.rotator.DotPlacement = global::Syncfusion.SfRotator.XForms.DotPlacement.None;
			this.rotator.EnableAutoPlay = false;
			this.rotator.EnableLooping = false;
			this.rotator.EnableSwiping = false;
			this.Init (acceptAction, cancelAction, acceptText, cancelText);
			this.KeepShowing = keepShowing;
		}
		public PopupImage(global::AlneTra.ViewModels.Main.PopupData popupData, bool keepShowing, System.Action<int> acceptAction = null, System.Action<int> cancelAction = null, string acceptText = null, string cancelText = null) {
			this.InitializeComponent();
			this.PopupData = popupData;
			this.Init (acceptAction, cancelAction, acceptText, cancelText);
			this.KeepShowing = keepShowing;
		}
		private void Init(System.Action<int> acceptAction, System.Action<int> cancelAction, string acceptText, string cancelText) {
			// PromptKey serves as both the preference key set on dismissal and the tracking data.
			this.PromptKey = this.PopupData.PopupId;
			this.AcceptButton.Text = acceptText ?? global::AlneTra.Resources.AppResources.Yes;
			this.CancelButton.Text = cancelText ?? global::AlneTra.Resources.AppResources.No;
			// A button is shown only when the caller passes non-empty text for it.
			this.AcceptButton.IsVisible = !string.IsNullOrEmpty (acceptText);
			this.CancelButton.IsVisible = !string.IsNullOrEmpty (cancelText);
			// With both buttons visible, Accept is limited to one grid column so it sits beside
			// Cancel.
			if (this.CancelButton.IsVisible)
				global::Xamarin.Forms.Grid.SetColumnSpan (this.AcceptButton, 1);
			this.AcceptAction = acceptAction;
			this.CancelAction = cancelAction;
			this.rotator.SelectedIndex = this.PopupData.InitialIndex;
			this.BindingContext = this;
		}
		
		public global::AlneTra.ViewModels.Main.PopupData PopupData { get; set; }
		private async void OnAccept(object sender, System.EventArgs e) {
			// Only a real button tap (non-null sender) records the flag, so a background tap,
			// which passes null, leaves it unset.
			if (sender != null && !this.KeepShowing)
				Xamarin.Essentials.Preferences.Set (this.PromptKey, true);
			// Guarding on the stack count avoids popping when no popup is open.
			if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
				await global::Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync ();
			// The callback runs after the pop and receives the page index the user was on.
			this.AcceptAction?.Invoke (rotator.SelectedIndex);
		}
		private async void OnCancel(object sender, System.EventArgs e) {
			if (sender != null && !this.KeepShowing)
				Xamarin.Essentials.Preferences.Set (this.PromptKey, true);
			if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
				await global::Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync ();
			this.CancelAction?.Invoke (rotator.SelectedIndex);
		}
		
		protected override bool OnBackgroundClicked() {
			this.OnCancel (null, null);
			// Returning false stops the plugin from closing the page itself, because OnCancel
			// already pops it.
			return false;
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			var data = new System.Collections.Generic.Dictionary<string, string>() { { "PromptKey", this.PromptKey } };
			// The page name is prefixed, giving "PagePopupImage" here.
			global::AlneTra.Utility.TrackingManager.TrackPage ("Page" + GetType ().Name, data);
		}
	}
}
