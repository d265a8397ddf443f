// Stand-in for Plugin.StoreReview: opening the app's store listing. The headless phone has no
// store app, so it prints what the phone would open.
using System;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static StoreReview Current { get; } = new StoreReview();
    }

    public class StoreReview
    {
        public void OpenStoreListing(string appId)
        {
            Console.WriteLine("store: open listing " + appId);
        }
    }
}
