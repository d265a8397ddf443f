// Stands in for the FFImageLoading.Forms package (with the core FFImageLoading namespaces).
// No image is loaded or cached here: CachedImage is a plain Xamarin.Forms Image that keeps its
// options, and ImageService has no memory cache to clear.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>An image with caching, retry and transformation options (Source and Aspect come from Image).</summary>
    public class CachedImage : Image
    {
        /// <summary>How long, in days, a downloaded image stays cached.</summary>
        public int CacheDuration { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public int RetryCount { get; set; }

        /// <summary>Milliseconds between two tries.</summary>
        public int RetryDelay { get; set; }

        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        private ImageService()
        {
        }

        public static ImageService Instance { get; } = new ImageService();

        /// <summary>Nothing is held in memory by the stand-in, so there is nothing to clear.</summary>
        public void InvalidateMemoryCache()
        {
        }
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A change applied to an image after it is loaded.</summary>
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        // No image is drawn on the headless phone: nothing to set up.
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
