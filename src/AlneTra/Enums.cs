namespace AlneTra
{
    /// <summary>
    /// Sent and stored as an int: the sign-up segment index + 1, so Male is 1 and Female is 2.
    /// </summary>
    public enum Gender
    {
        Invalid = 0,
        Male = 1,
        Female = 2
    }

    /// <summary>
    /// Kind of a scanned QR code, parsed from the text before its first '%'.
    /// </summary>
    public enum QRType
    {
        QRNotDefined,
        QRBonusGain,
        QRBonusSpent
    }

    /// <summary>
    /// The app flavour NApp.Project selects; ZalteVan is the default.
    /// </summary>
    public enum ProjectName
    {
        ZalteVan,
        Carousel
    }
}
