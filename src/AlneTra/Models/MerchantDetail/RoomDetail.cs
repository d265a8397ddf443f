using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace AlneTra.Models.MerchantDetail
{
    /// <summary>
    /// What the shop detail page shows: the shop's name, location (floor) and phone, one image
    /// per preview item, and its reviews.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RoomDetail
    {
        public string ImagePath { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string PhoneNumber { get; set; }

        public List<string> Reviews { get; set; }
    }
}
