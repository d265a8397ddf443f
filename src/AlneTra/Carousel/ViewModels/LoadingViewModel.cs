/*
 * Drives app startup from the loading screen. Init creates the shell, then preloads brands,
 * campaigns, merchants and notifications one after another. It then tries to log in with the
 * mobile number and password stored in CarouselServices.Fields. If login is skipped or fails, the
 * shell becomes the main page as created. If login succeeds, the shell is switched to its main
 * item first, unless a notification tap already handled navigation. Exceptions from preloading or
 * login are not caught here and propagate out of Init.
 */
using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.Views;
using AlneTra.Helpers;
using AlneTra.Resources;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class LoadingViewModel : BaseViewModel
    {
        public LoadingViewModel()
        {
            
        }

        public async Task Init()
        {
            MobileLoginResult hasUpdate = new MobileLoginResult { IsSuccess = false };

            CarouselShell shell = new CarouselShell();

            await GetData();

            // If the reported version differs from AppInfo.VersionString, the user is told an
            // update is required and sent to the store page. On Android the app is also minimized,
            // and Init ends before any login.
            if (hasUpdate.IsSuccess)
            {
                var minVersion = AppInfo.VersionString;
                if (!string.IsNullOrEmpty(minVersion) && minVersion != hasUpdate.Message)
                {
                    await Shell.Current.DisplayAlert(AppResources.warningInfo, AppResources.warningUpdateRequired, AppResources.OKText);
                    await NApp.OpenStorePageAsync();

                    if (Device.RuntimePlatform == "Android")
                    {
                        NApp.Device.NativeServices.MinimizeApp();
                    }

                    return;
                }
            }
            
            bool isLogin = false;

            // Login is tried only when both stored credentials are non-empty. Otherwise isLogin
            // stays false.
            if (!string.IsNullOrEmpty(CarouselServices.Fields.Mobile) && !string.IsNullOrEmpty(CarouselServices.Fields.Password))
            {
                var result = await CarouselServices.Login(new LoginCustomerCriteria
                {
                    Mobile = CarouselServices.Fields.Mobile,
                    Password = CarouselServices.Fields.Password
                });
                isLogin = result.IsSuccess;
            }

            if (!isLogin)
            {
                Application.Current.MainPage = shell;
                return;
            }

            if (App.isNotified)
            {
                // The page is already called on Notification Click
                App.isNotified = false;
            }
            else
            {
                shell.SetCurrentItemToMain();
                
                // Setting MainPage only after SetCurrentItemToMain means the shell first appears
                // on its main item.
                Application.Current.MainPage = shell;
            }
        }

        /// <summary>
        /// The four requests run in order, each awaited. Their return values are discarded.
        /// </summary>
        private async Task GetData()
        {
            await CarouselServices.GetBrands();
            await CarouselServices.GetCampaigns();
            await CarouselServices.GetMerchants();
            await CarouselServices.GetNotifications();
        }
    }
}
