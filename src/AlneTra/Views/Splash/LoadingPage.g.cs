using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MvvmHelpers;
using Splat;
using AlneTra.ViewModels;
using AlneTra.Carousel.Services;
using AlneTra.Resources;

namespace AlneTra.Views.Splash {
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LoadingPage : global::Xamarin.Forms.ContentPage {
        internal LoadingViewModel ViewModel { get; set; } = Splat.Locator.Current.GetService<LoadingViewModel>();

        public LoadingPage()
        {
            InitializeComponent();

            BindingContext = ViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var entityResult = await CarouselServices.GetEntityParameter();
            if (entityResult.IsSuccess)
            {
                var appVersion = AppInfo.VersionString;
                if (!string.IsNullOrEmpty(appVersion))
                {
                    var updateRequired = Version.TryParse(appVersion, out var currentVersion) && Version.TryParse(entityResult.Result, out var requiredVersion)
                        ? currentVersion < requiredVersion
                        : appVersion.CompareTo(entityResult.Result) < 0;
                    if (updateRequired)
                    {
                        await DisplayAlert(AppResources.warningInfo, AppResources.warningUpdateRequired, AppResources.OKText);

                        await NApp.OpenStorePageAsync();

                        //force close app when is android
                        if (Device.RuntimePlatform == "Android")
                        {
                            NApp.Device.NativeServices.MinimizeApp();
                        }

                        return;
                    }
                }
            }

            ViewModel.Init().SafeFireAndForget(null);
        }
    }
}
