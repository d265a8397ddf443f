namespace AlneTra.Carousel.Controls
{
    /// <summary>
    /// The Carousel pages' header: the same back icon and title as the ZalteVan pages' TitleView.
    /// </summary>
    public class TitleView : AlneTra.ZalteVan.Controls.TitleView
    {
    }
}
