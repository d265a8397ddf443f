namespace Carousel.Models
{
    /// <summary>
    /// Channel a new password is sent through.
    /// </summary>
    public enum MessageType
    {
        SMS
    }

    /// <summary>
    /// Delivery state of a logged message, as the web service numbers it.
    /// </summary>
    public enum MessageLogSentState
    {
    }

    /// <summary>
    /// Kind of a campaign; 0 is a plain campaign with no special action.
    /// </summary>
    public enum MobileCampaignType
    {
        CouponPrize = 1,
        Referral = 2,
        Pedometer = 3
    }

    /// <summary>
    /// Entity parameters the app asks for; sent by name.
    /// </summary>
    public enum EntityParameterFlag
    {
        IosRecaptchaKey,
        AndroidRecaptchaKey
    }
}
