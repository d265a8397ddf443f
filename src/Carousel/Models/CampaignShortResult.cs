/*
 * Campaign summary model, serialized with Newtonsoft.Json, holding display texts, popup and banner
 * flags, prize and image lists, step-count data and location settings. Two computed properties
 * derive their values from stored ones: MerchantList parses the Merchants string into merchant
 * ids, and DateRangeString formats the begin and end dates. ImageHeight never goes to or from JSON
 * and is set only on the object.
 */
using Newtonsoft.Json;
using AlneTra.Carousel.Models;
using AlneTra.ZalteVan.Models;
using System;
using System.Collections.Generic;

namespace Carousel.Models
{
    public class CampaignShortResult
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string ReferenceCode { get; set; }
        public string Description { get; set; }
        public string ResizedImage { get; set; }
        public string Version { get; set; }
        public int? BrandId { get; set; }
        public int CampaignId { get; set; }
        [JsonIgnore]
        public double ImageHeight { get; set; } = 0;
        public string Brands { get; set; }
        public string Merchants { get; set; }
        public List<MobileMediaListItem> Images { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public MobileCampaignType MobileCampaignType { get; set; }
        public string MobileCampaignTypeDescription { get; set; }
        public List<MobilePrizeListItem> Prizes { get; set; }
        public bool IsShowPopup { get; set; }
        public string PopupImageUrl { get; set; }
        public bool IsShowPopupForPrizes { get; set; }
        public bool IsShowOnBanner { get; set; }
        public bool IsBookmarked { get; set; }
        public bool IsFavourite { get; set; }
        public string PopupAcceptText { get; set; }
        public string PrizeSelectConfirmationText { get; set; }
        public string MaxGainedMessage { get; set; }
        public string NoQuotaMessage { get; set; }
        public string PrizeDescriptionMessage { get; set; }
        public string RegistrationRequiredMessage { get; set; }
        public bool IsGainLimitReached { get; set; }
        public string Subtitle { get; set; }

        /// <summary>
        /// Reads Merchants as comma-separated entries of the form brand;merchant and returns the
        /// merchant part of each as an int. For example, "3;17, 4;22" gives [17, 22], and empty
        /// entries between commas are skipped. The part before the semicolon is also converted, so
        /// a non-numeric brand ends the loop as well. Any failure, including a null Merchants, an
        /// entry with no semicolon or a non-numeric part, returns the ids gathered up to that
        /// point.
        /// </summary>
        public List<int> MerchantList
        {
            get
            {
                List<int> _IntList = new List<int>();
                try
                {
                    foreach (var _Merchant in Merchants.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int _BrandId = Convert.ToInt32(_Merchant.Split(new char[] { ';' })[0].Trim());
                        int _MecrchantId = Convert.ToInt32(_Merchant.Split(new char[] { ';' })[1].Trim());
                        _IntList.Add(_MecrchantId);
                    }
                }
                catch (Exception) { }
                return _IntList;
            }
        }

        public string DateRangeString
        {
            // Formats both dates as day plus abbreviated month name in the current culture; under
            // English, 5 March and 20 April give "05 Mar - 20 Apr".
            get { return BeginDate.ToString("dd MMM") + " - " + EndDate.ToString("dd MMM"); }
        }

        public int TotalSteps { get; set; }
        public List<GeoCoordinate> Positions { get; set; }
        public bool IgnoreLocation { get; set; }
        public int IgnoredRange { get; set; }
        public bool IsDaily { get; set; }
        public GetPedometerStatsResponse PedometerStats { get; set; }
        public bool IsLink { get; set; }
        public string LinkUrl { get; set; }
        public bool IsKeepShowingPopup { get; set; }
        public bool IsExpand { get; set; }
        public string ShareText { get; set; }
        public int ReferenceCount { get; set; }
        public int TargetCount { get; set; }
        public string ChoosePrizeText { get; set; }
    }
}
