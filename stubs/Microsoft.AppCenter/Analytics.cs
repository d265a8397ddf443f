// Stand-in for Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes: the App Center
// telemetry service is not reached from this machine, so events go nowhere.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
