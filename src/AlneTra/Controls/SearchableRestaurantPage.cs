using AlneTra.Models.Merchant;
using Xamarin.Forms.Internals;

namespace AlneTra.Controls
{
    /// <summary>
    /// Shop list of the restaurant page: a shop matches when its name or sector contains the
    /// search text, whatever the case.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SearchableRestaurantPage : SearchableListView
    {
        public override bool FilterContacts(object obj)
        {
            if (!base.FilterContacts(obj) || !(obj is MerchantData merchant))
                return false;

            var searchText = SearchText.ToUpperInvariant();
            return (merchant.Name ?? string.Empty).ToUpperInvariant().Contains(searchText) ||
                   (merchant.Sector ?? string.Empty).ToUpperInvariant().Contains(searchText);
        }
    }
}
