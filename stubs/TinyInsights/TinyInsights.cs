// Stand-in for TinyInsights (namespaces TinyInsightsLib and TinyInsightsLib.AppCenter): page
// views, events, errors and HTTP dependencies sent to a telemetry service. No telemetry service
// is reached from this machine, so the calls record nothing visible.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TinyInsightsLib
{
    public interface ITinyInsightsProvider
    {
    }

    public static class TinyInsights
    {
        public static void Configure(ITinyInsightsProvider provider)
        {
        }

        public static Task TrackErrorAsync(Exception ex)
        {
            return Task.CompletedTask;
        }

        public static Task TrackErrorAsync(Exception ex, Dictionary<string, string> properties)
        {
            return Task.CompletedTask;
        }

        public static Task TrackEventAsync(string eventName, Dictionary<string, string> properties)
        {
            return Task.CompletedTask;
        }

        public static TinyDependency CreateDependencyTracker(string dependencyType, string dependencyName)
        {
            return new TinyDependency();
        }
    }

    /// <summary>
    /// One tracked call to an outside service, finished by Finish or by Dispose.
    /// </summary>
    public class TinyDependency : IDisposable
    {
        internal TinyDependency()
        {
        }

        public Task Finish(bool success, Exception ex)
        {
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}

namespace TinyInsightsLib.AppCenter
{
    public class AppCenterProvider : ITinyInsightsProvider
    {
        public AppCenterProvider(string iOSKey, string androidKey)
        {
        }

        public bool IsTrackPageViewsEnabled { get; set; }
        public bool IsTrackEventsEnabled { get; set; }
        public bool IsTrackDependencyEnabled { get; set; }
    }
}
