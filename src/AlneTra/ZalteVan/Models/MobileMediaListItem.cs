/*
 * Data holder for one mobile media entry; only MediaUrl takes part in JSON serialization.
 */
using Newtonsoft.Json;
using ObriLix.Models;

namespace AlneTra.ZalteVan.Models
{
    public class MobileMediaListItem
	{
        public MobileMediaListItem()
        {
        }

		public string MediaUrl { get; set; }

		/// <summary>
		/// The campaign and merchant ids are skipped by Json.NET and can only be set from inside
		/// this assembly.
		/// </summary>
		[JsonIgnore]
		public int MobileCampaignId { get; internal set; }

		[JsonIgnore]
		public int MerchantId { get; internal set; }
	}
}
