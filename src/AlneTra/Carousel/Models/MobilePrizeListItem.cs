namespace AlneTra.Carousel.Models
{
    /// <summary>
    /// A prize of a campaign, or one the customer has won (wallet). CampaignId may be set on the
    /// client to tie a prize to its campaign.
    /// </summary>
    public class MobilePrizeListItem
    {
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Subtitle { get; set; }
        public string MediaUrl { get; set; }
        public string SmallImageUrl { get; set; }
        public int Quota { get; set; }
        public int DailyQuota { get; set; }
        public int Priority { get; set; }
        public bool IsShowOnBanner { get; set; }
    }
}
