using AlneTra.Utility;
using AlneTra.ViewModels.Onboarding;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Onboarding
{
    /// <summary>
    /// Page of animation view
    /// </summary>
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingAnimationPage : ContentPage
    {

        /// <summary>
        /// Returns the ViewModel instance referred to by this class.
        /// </summary>
        /// <value>The view model.</value>
        internal OnBoardingAnimationViewModel ViewModel { get; set; } = Locator.Current.GetService<
                OnBoardingAnimationViewModel>();


        /// <summary>
        /// Initializes a new instance of the <see cref="AlneTra.Views.Onboarding.OnBoardingAnimationPage"/> class.
        /// </summary>
        public OnBoardingAnimationPage()
        {
            InitializeComponent();
            // Hands this page to the view model, which the service locator resolves before the
            // constructor body runs. It comes after InitializeComponent, so the XAML elements such
            // as Rotator already exist when the view model holds the page.
            ViewModel.VisualElement = this;
        }

        /// <summary>
        /// When overridden, allows application developers to customize behavior immediately prior to the page becoming the visible page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first, so returning to this page is recorded
            // again. The page name is the class name with a "Page" prefix.
            TrackingManager.TrackPage($"Page{GetType().Name}");
        }

		/// <summary>
		/// When overridden, allows you to customize the behavior of the back button.
		/// </summary>
		/// <returns>true if the application handles the button press; // otherwise, the method returns false and the event is forwarded to the operating system.</returns>
		protected override bool OnBackButtonPressed()
		{
            // This will disable back button on this page 
            return true;
		}


    }
}
