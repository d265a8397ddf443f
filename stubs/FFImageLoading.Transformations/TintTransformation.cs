// Stands in for the FFImageLoading.Transformations package: the tint options are kept, and no
// image is drawn to apply them to.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        /// <summary>The tint, e.g. "#AA0000".</summary>
        public string HexColor { get; set; }

        /// <summary>True paints every visible pixel in the tint, not just blends it.</summary>
        public bool EnableSolidColor { get; set; }
    }
}
