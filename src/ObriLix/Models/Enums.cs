namespace ObriLix.Models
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
    /// Kind of a campaign, as the web service numbers it.
    /// </summary>
    public enum MobileCampaignType
    {
    }

    /// <summary>
    /// Entity parameters the app asks for; sent by name.
    /// </summary>
    public enum EntityParameterFlag
    {
        UpgradeRequired,
        UpgradeRequiredAndroid
    }
}
