/*
 * Shows one merchant's location on a map, chosen by the "merchantId" navigation query value.
 * Setting MerchantId finds the merchant in the shared service list, binds the view model, centres
 * the map on the merchant and replaces the pins with one pin. On appearing, the page prepares a
 * tab host from its template if one exists.
 */
using Carousel.Models;
using AlneTra.Carousel.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using AlneTra.Carousel.ViewModels;
using System.Globalization;

namespace AlneTra.Carousel.Views
{
    [QueryProperty(nameof(MerchantId), "merchantId")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MerchantMapPage : ContentPage
    {
        #region Properties

        public string MerchantId 
        { 
            set
            {
                
                // A null or empty id leaves the map and binding context unchanged.
                if (string.IsNullOrEmpty(value))
                    return;

                // Matches by comparing each Id's string form exactly with the query text; with no
                // match, Merchant becomes null but the binding context is still set.
                var matchingMerchant = CarouselServices.MerchantList.Where(x => x.Id.ToString().Equals(value)).FirstOrDefault();

                ViewModel.Merchant = matchingMerchant;
                this.BindingContext = ViewModel;

                if(matchingMerchant != null)
                {
                    // Coordinates are "latitude,longitude" text parsed with invariant culture, so
                    // "12.5,3.25" gives latitude 12.5 and longitude 3.25 on any device locale.
                    Position position = new Position(double.Parse(matchingMerchant.Coordinates.Split(',')[0], CultureInfo.InvariantCulture), double.Parse(matchingMerchant.Coordinates.Split(',')[1], CultureInfo.InvariantCulture));
                    shopMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(100)));

                    Pin pin = new Pin
                    {
                        Type = PinType.Place,
                        Address = matchingMerchant.Address,
                        Label = matchingMerchant.Name,
                        Position = position
                    };

                    // Clearing first leaves only the current merchant's pin when the id is set
                    // again.
                    shopMap.Pins.Clear();
                    shopMap.Pins.Add(pin);
                }
            }
        }

        MerchantMapPageViewModel ViewModel = new MerchantMapPageViewModel();

        #endregion

        public MerchantMapPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var tabHostView = this.GetTemplateChild("TabHost");
            if (tabHostView != null)
            {
                (tabHostView as Sharpnado.Tabs.TabHostView).Prepare();
            }
        }
    }
}
