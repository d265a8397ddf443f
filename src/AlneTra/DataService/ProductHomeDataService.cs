using AlneTra.ViewModels.Merchants;

namespace AlneTra.DataService
{
    /// <summary>
    /// Holds the one view model of the product home page, so every page instance shows the same
    /// shop list. The list starts loading from the server the first time it is asked for.
    /// </summary>
    public class ProductHomeDataService
    {
        private static ProductHomeDataService instance;

        private MerchantViewModel productHomePageViewModel;

        public static ProductHomeDataService Instance => instance ?? (instance = new ProductHomeDataService());

        public MerchantViewModel ProductHomePageViewModel
        {
            get
            {
                if (productHomePageViewModel == null)
                {
                    productHomePageViewModel = new MerchantViewModel();
                    MvvmHelpers.Utils.SafeFireAndForget(productHomePageViewModel.Init());
                }

                return productHomePageViewModel;
            }
        }
    }
}
