using AlneTra.ZalteVan.Models;
using System.Collections.Generic;

namespace Carousel.Models
{
    /// <summary>
    /// A store of the merchant list. Coordinates reads "latitude,longitude" with a dot decimal.
    /// </summary>
    public class MerchantShortResult
    {
        public int Id { get; set; }
        public int? BrandId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Coordinates { get; set; }
        public string Floor { get; set; }
        public string Offer { get; set; }
        public string ResizedImageUrl { get; set; }
        public string Segment { get; set; }
        public string SegmentGroup { get; set; }
        public List<MobileMediaListItem> Images { get; set; }
    }
}
