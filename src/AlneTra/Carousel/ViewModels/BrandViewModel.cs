/*
 * Loads the brand list and opens a brand's merchants. InitAsync fetches brands from
 * CarouselServices and replaces BrandList as a whole. The setter then raises a change
 * notification, so the bound list redraws. Failures go to ExceptionManager with a task tag, and
 * the previous list is kept. Tapping a brand navigates by Shell route to MerchantListPage, passing
 * the brand id in the query.
 */
using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.Views;
using AlneTra.Resources;
using AlneTra.Utility;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class BrandViewModel : BaseViewModel
    {
        ObservableCollection<BrandModel> brandList = new ObservableCollection<BrandModel>();

        public BrandViewModel()
        {
            Title = AppResources.TabBranchPage;

            ShowMerchantsCommand = new Command<object>(OnShowMerchants);
        }

        public async Task InitAsync()
        {
            try
            {
                List<BrandModel> data = await CarouselServices.GetBrands();
                // Assigning a new collection, instead of adding items to the old one, goes through
                // the setter. This raises the BrandList notification that the view needs to
                // rebind.
                BrandList = new ObservableCollection<BrandModel>(data);
            }
            catch (Exception e)
            {
                await ExceptionManager.HandleExceptionAsync(e, new Dictionary<string, string> { { "Task", "Brand OnAppearing  API Connection" } });
            }
        }

        async void OnShowMerchants(object obj)
        {
            // The command parameter is the Syncfusion list's tap event args. The tapped BrandModel
            // comes from their ItemData.
            var eventArgs = (obj as Syncfusion.ListView.XForms.ItemTappedEventArgs);
            var selectedBrand = eventArgs.ItemData as BrandModel;

            // For example, a brand with Id 7 builds the route "MerchantListPage?brandId=7".
            await Shell.Current.GoToAsync($"{nameof(MerchantListPage)}?brandId={selectedBrand.Id}");
        }

        public ObservableCollection<BrandModel> BrandList
        {
            get => brandList;
            set
            {
                brandList = value;
                OnPropertyChanged("BrandList");
            }
        }

        public ICommand ShowMerchantsCommand { get; }
    }
}
