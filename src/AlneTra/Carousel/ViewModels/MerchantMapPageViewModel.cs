/*
 * Holds the single merchant a map page shows, starting from an empty MerchantShortResult rather
 * than null, with a localized title.
 */
using Carousel.Models;

namespace AlneTra.Carousel.ViewModels
{
    /// <summary>
    /// Holds the store shown on the map page.
    /// </summary>
    public class MerchantMapPageViewModel : BaseViewModel
    {
        private MerchantShortResult merchant = new MerchantShortResult();

        public MerchantMapPageViewModel()
        {
            Title = Resources.AppResources.lblShowMap;
        }

        public MerchantShortResult Merchant
        {
            get => merchant;
            set
            {
                merchant = value;
                // Bindings refresh when a new merchant is assigned.
                OnPropertyChanged(nameof(Merchant));
            }
        }
    }
}
