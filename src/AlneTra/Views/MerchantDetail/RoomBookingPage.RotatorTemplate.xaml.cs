/*
 * Builds the page and gives its Rotator control an item template that shows each item's picture,
 * loaded from a URI and cached for fourteen days.
 */
using AlneTra.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.MerchantDetail
{
    public partial class RoomBookingPage : ContentPage
    {

        public RoomBookingPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates Rotator from the XAML.
            Rotator.ItemTemplate = CreateRotatorImageTemplate();
        }

        private static DataTemplate CreateRotatorImageTemplate()
        {
            // The factory runs once per realized item, so each item gets its own Image and
            // UriImageSource.
            return new DataTemplate(() =>
            {
                var imageSource = new UriImageSource
                {
                    CachingEnabled = true,
                    CacheValidity = TimeSpan.FromDays(14)
                };
                // The path resolves against the item bound to each template instance, which must
                // expose an ImagePath property.
                imageSource.SetBinding(UriImageSource.UriProperty, "ImagePath");
                return new Image
                {
                    Aspect = Aspect.AspectFit,
                    BackgroundColor = Color.White,
                    HeightRequest = 250,
                    Source = imageSource
                };
            });
        }
    }
}
