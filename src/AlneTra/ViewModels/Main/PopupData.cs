/*
 * Holds the content and settings of one popup: an identifier, its ordered pages, a popup type,
 * optional campaign and prize ids, button texts and whether it keeps showing.
 */
using System.Collections.Generic;

namespace AlneTra.ViewModels.Main
{
    public class PopupData
    {
        public bool IsShown { get; set; }

        public PopupData(string popupId, List<PopupDataPage> pages, PopupType popupType, int campaignId = 0, int prizeId = 0, string acceptText = null, bool keepShowing = false)
        {
            PopupId = popupId;

            Pages = pages;

            PopupType = popupType;

            CampaignId = campaignId;

            PrizeId = prizeId;

            // A null, empty or whitespace-only accept text falls back to the localized Ok resource
            // string, so this constructor always gives the accept button a label.
            AcceptText = string.IsNullOrWhiteSpace(acceptText) ? Resources.AppResources.Ok : acceptText;

            KeepShowing = keepShowing;
        }

        public PopupData()
        {

        }

        public int InitialIndex { get; set; }

        public string PopupId { get; set; }

        public List<PopupDataPage> Pages { get; set; }

        public PopupType PopupType { get; set; }

        public int CampaignId { get; set; }

        public int PrizeId { get; set; }

        public string AcceptText { get; set; }

        public string CancelText { get; set; }

        public bool KeepShowing { get; set; }
    }
}
