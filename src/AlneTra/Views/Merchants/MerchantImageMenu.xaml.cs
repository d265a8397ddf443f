/*
 * Shows a page that logs a page view each time it appears and opens a modal RestaurantPage for one
 * of three categories. Each button passes its own fixed label, and navigation starts without the
 * handler awaiting it.
 */
using System;
using MvvmHelpers;
using AlneTra.Utility;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Merchants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MerchantImageMenu : ContentPage
    {
        public MerchantImageMenu()
        {
            InitializeComponent();
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The logged name is built from the runtime type, so this page reports
            // "PageMerchantImageMenu".
            TrackingManager.TrackPage("Page" + GetType().Name, null);
        }

        protected void btAlisveris_Clicked(object sender, EventArgs e)
        {
            // The push task is handed to Utils.SafeFireAndForget rather than awaited, so the click
            // handler returns at once.
            Utils.SafeFireAndForget(Shell.Current.Navigation.PushModalAsync(new RestaurantPage("ALIŞVERİŞ")));
        }

        protected void btEglence_Clicked(object sender, EventArgs e)
        {
            Utils.SafeFireAndForget(Shell.Current.Navigation.PushModalAsync(new RestaurantPage("EĞLENCE")));
        }

        protected void btYemeIcme_Clicked(object sender, EventArgs e)
        {
            Utils.SafeFireAndForget(Shell.Current.Navigation.PushModalAsync(new RestaurantPage("YEME-İÇME")));
        }
    }
}
