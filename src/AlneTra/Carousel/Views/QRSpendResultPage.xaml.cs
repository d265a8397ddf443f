/*
 * Shows a QR spend result, taking an "irn" value from Shell query navigation, unescaping it and
 * raising a change notification; its handlers navigate to the rating page or home.
 */
using System;
using AlneTra.Controls;
using AlneTra.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
	[QueryProperty(nameof(IRN), "irn")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QRSpendResultPage : ContentPage
	{
		public QRSpendResultPage()
		{
			// Set before InitializeComponent so the XAML bindings resolve against this page's own
			// properties.
			BindingContext = this;
			InitializeComponent();
		}
		private async void loginButton_Clicked(object sender, EventArgs e)
        {
			await Shell.Current.GoToAsync(nameof(QRRatingPage));
        }

		public Command BackButtonCommand { get; set; } = new Command(async () =>
		{
			await NApp.GoHomePage();
		});

		private string irn;
		public string IRN
		{
			get
			{
				return irn;
			}
			set
			{
				// A null or empty query value leaves the previously stored irn unchanged.
				if (string.IsNullOrEmpty(value))
				{
					return;
				}

				irn = Uri.UnescapeDataString(value ?? string.Empty);

				OnPropertyChanged(nameof(IRN));
			}
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (GetTemplateChild("TabHost") is Sharpnado.Tabs.TabHostView host)
				host.Prepare();
		}
	}
}
