/*
 * Campaign summary model with display texts, nullable long ids, brand and merchant strings,
 * images, a date range and a campaign type. ImageHeight is excluded from JSON. MerchantList
 * derives merchant ids from the Merchants string.
 */
using Newtonsoft.Json;
using AlneTra.ZalteVan.Models;
using System;
using System.Collections.Generic;

namespace ObriLix.Models
{
    public class CampaignShortResult
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string ReferenceCode { get; set; }
        public string Description { get; set; }
        public string ResizedImage { get; set; }
        public string Version { get; set; }
        public long? BrandId { get; set; }
        public long? CampaignId { get; set; }
        [JsonIgnore]
        public double ImageHeight { get; set; }
        public string Brands { get; set; }
        public string Merchants { get; set; }
        public List<MobileMediaListItem> Images { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public MobileCampaignType MobileCampaignType { get; set; }
        public string MobileCampaignTypeDescription { get; set; }

        /// <summary>
        /// Splits Merchants on commas, skipping empty entries, and returns the integer after the
        /// semicolon in each brand;merchant entry, so "1;5,2;9" gives [5, 9]. The brand part must
        /// still convert. Any failure, including a null Merchants, returns the ids collected up to
        /// that point.
        /// </summary>
        public List<int> MerchantList
        {
            get
            {
                var _MerchantIds = new List<int>();
                try
                {
                    foreach (var _Entry in Merchants.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var _Parts = _Entry.Split(';');
                        Convert.ToInt32(_Parts[0].Trim());
                        _MerchantIds.Add(Convert.ToInt32(_Parts[1].Trim()));
                    }
                }
                catch (Exception) { }
                return _MerchantIds;
            }
        }
    }
}
