// Stands in for the FFImageLoading.Svg.Forms package: an SVG image view that, like CachedImage,
// loads and draws nothing here.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
