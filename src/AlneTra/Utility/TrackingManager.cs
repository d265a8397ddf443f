/*
 * Sends page events to TinyInsights, tagged with the customer id and the device id. Both methods
 * build the same property dictionary. The caller's extra properties are copied in afterwards, so a
 * "UserId" or "DeviceId" key there replaces the default. TrackPage hands the send task to
 * Sharpnado's TaskMonitor and returns at once, while TrackPageAsync awaits the send.
 */
using System;
using System.Collections.Generic;
using Sharpnado.Tasks;
using TinyInsightsLib;
using AlneTra.Carousel.Services;
using System.Threading.Tasks;

namespace AlneTra.Utility
{
    public static class TrackingManager
    {
        public static void TrackPage(string pageName, Dictionary<string, string> additionalProperties = null) 
        {
            var finalProperties = new Dictionary<string, string>();

            // Interpolation turns a null id into an empty string rather than throwing.
            finalProperties["UserId"] = $"{CarouselServices.Fields.CustomerId}";
            finalProperties["DeviceId"] = NApp.Device.UUID;

            if (additionalProperties != null)
            {
                foreach (var item in additionalProperties)
                    finalProperties[item.Key] = item.Value;
            }

            TaskMonitor.Create(TinyInsights.TrackEventAsync(pageName, finalProperties));
        }

        public static async Task TrackPageAsync(string pageName, Dictionary<string, string> additionalProperties = null) 
        {
            var finalProperties = new Dictionary<string, string>();

            finalProperties["UserId"] = $"{CarouselServices.Fields.CustomerId}";
            finalProperties["DeviceId"] = NApp.Device.UUID;

            if (additionalProperties != null)
            {
                foreach (var item in additionalProperties)
                    finalProperties[item.Key] = item.Value;
            }

            await TinyInsights.TrackEventAsync(pageName, finalProperties);
        }
    }
}
