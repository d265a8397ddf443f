/*
 * Shows one merchant on a map: the merchantId navigation query value picks the merchant from the
 * shared list, binds it through the view model and centres the map on a single pin. On appearing,
 * a templated TabHost, if present, is passed to a preparation helper.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using ObriLix.Models;
using AlneTra.ZalteVan.Controls;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile), QueryProperty("MerchantId", "merchantId")]
    public partial class MerchantMapPage : ContentPage
    {
        public string MerchantId
        {
            set
            {
                // A null or empty query value leaves the current merchant, binding and pins
                // unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                var merchant = ZalteVanServices.MerchantList.Where(x => x.Id.ToString() == value).FirstOrDefault();

                ViewModel.Merchant = merchant;

                BindingContext = ViewModel;

                // Coordinates hold latitude, a comma, then longitude; invariant culture keeps the
                // dot as decimal separator, so "48.85,2.35" gives latitude 48.85 and longitude
                // 2.35 on any device locale.
                var position = new Position(double.Parse(merchant.Coordinates.Split(',')[0], CultureInfo.InvariantCulture), double.Parse(merchant.Coordinates.Split(',')[1], CultureInfo.InvariantCulture));

                shopMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(100)));

                var pin = new Pin
                {
                    Type = PinType.Place,
                    Address = merchant.Address,
                    Label = merchant.Name,
                    Position = position,
                };
                // Clearing first leaves exactly one pin when another merchant id arrives.
                shopMap.Pins.Clear();
                shopMap.Pins.Add(pin);
            }
        }
        private MerchantMapPageViewModel ViewModel = new MerchantMapPageViewModel();

        public MerchantMapPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var tabHost = GetTemplateChild("TabHost");
            if (tabHost != null)
            {
                global::Extensions.Prepare(tabHost as Sharpnado.Tabs.TabHostView);
            }
        }
    }
}
