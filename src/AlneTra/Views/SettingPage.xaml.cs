/*
 * Wraps the settings page's markup in a stack template and loads it. Each time the page appears,
 * it asks its view model to initialize, when that view model is present.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views
{
	public partial class SettingPage : ContentPage
	{
        public SettingPage()
        {
            // Set before the markup, so the content it presents keeps the page's binding context.
            ControlTemplate = CreateContentTemplate();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // If the binding context isn't a SettingViewModel, the cast below gives null and Init
            // is skipped.
            base.OnAppearing();
            // The profile lines follow the signed-in customer each time the tab is shown.
            (BindingContext as ViewModels.SettingViewModel)?.Init();
        }

        /// <summary>
        /// The lookups must follow LoadFromXaml, since loading fills the name scope they search.
        /// </summary>
        void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::AlneTra.Views.SettingPage));
            settingPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "settingPage");
            ProfileSettings = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "ProfileSettings");
            Account = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "Account");
            sNotifications = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "sNotifications");
        }

        /// <summary>
        /// The factory builds a stack whose only child presents the page's own Content.
        /// </summary>
        static ControlTemplate CreateContentTemplate()
        {
            return new ControlTemplate(() => new StackLayout
            {
                Spacing = 0,
                Children = { new ContentPresenter() }
            });
        }
    }
}
