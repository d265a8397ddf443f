using System.Collections.Generic;
using AlneTra.ZalteVan.Models;
using Xamarin.Forms.Internals;

namespace AlneTra.Models.Merchant
{
    /// <summary>
    /// A shop as the merchant pages show it, filled from the server's merchant list.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MerchantData
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Floor { get; set; }

        public string Group { get; set; }

        public string LogoImage { get; set; }

        public string LogoSmallImage { get; set; }

        public string Offer { get; set; }

        public string Phone { get; set; }

        public string PreviewImage { get; set; }

        public string Sector { get; set; }

        public List<MobileMediaListItem> Images { get; set; }
    }
}
