/*
 * Login page that, on each appearance, fills a LoginViewModel with the saved mobile and password
 * from CarouselServices.Fields and binds it. It also highlights the LanguageGrid label that
 * matches NApp.Language. Validate checks the inputs and copies them into the bound view model only
 * when both pass.
 */
using FFImageLoading.Svg.Forms;
using AlneTra.Carousel.Services;
using AlneTra.ZalteVan.ViewModels;
using Syncfusion.XForms.MaskedEdit;
using Syncfusion.XForms.TextInputLayout;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Carousel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : ContentPage
	{
        /// <summary>
        /// The same instance is reused, and OnAppearing overwrites its fields each time.
        /// </summary>
        LoginViewModel vm = new LoginViewModel();

        public LoginPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fails when the password field reports an error, the password is shorter than 4
		/// characters, or the mobile is blank; a password of "123" fails.
		/// </summary>
		public bool Validate()
		{
			passwordHelper.HasError = password.HasError;
			mobileHelper.HasError = string.IsNullOrWhiteSpace(mobile.Text);

            // A null Value becomes "" so the length check cannot throw.
            string passwordS = (password.Value ?? "").ToString();
            string mobileS = mobile.Text;

            if (passwordS.Length < 4)
			{
				passwordHelper.HasError = true;
			}

			if (passwordHelper.HasError || mobileHelper.HasError)
			{
				return false;
			}

            // After OnAppearing, BindingContext is vm, so the values land there.
            var viewModel = (BindingContext as LoginViewModel);
            viewModel.Password = password.Value.ToString();
            viewModel.Mobile = mobile.Text;

            return true;
		}

		protected override void OnAppearing()
        {
			base.OnAppearing();

            vm.Mobile = CarouselServices.Fields.Mobile;
            vm.Password = CarouselServices.Fields.Password;
            BindingContext = vm;

            // The button is disabled only when both saved values are empty, and nothing here
            // re-enables it.
            if (string.IsNullOrEmpty(vm.Mobile) && string.IsNullOrEmpty(vm.Password))
            {
                loginButton.IsEnabled = false;
            }

            if (LanguageGrid != null)
            {
                foreach (var item in LanguageGrid.Children)
                {
                    if (item is Label)
                    {
                        var lb = item as Label;                        
                        // Matches the label text against the uppercased language, so "en" matches
                        // "EN".
                        if (lb.Text == NApp.Language.ToUpperInvariant())
                        {                            
                            lb.Opacity = 1
                                ;                           
                        }
                        else
                        {
                            lb.Opacity = 0.35;
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Sets opacity only: the tapped label becomes fully opaque and the others drop to 0.35.
        /// </summary>
        void ChangeLanguage_Tapped(object sender, EventArgs e)
        {            
            foreach (var item in LanguageGrid.Children)
            {
                if (item is Label)
                {
                    var lb = item as Label;
                    if (lb == sender)
                    {
                        lb.Opacity = 1;
                    }
                    else
                    {
                        lb.Opacity = 0.35;
                    }                    
                }
            }
        }       
    }
}
