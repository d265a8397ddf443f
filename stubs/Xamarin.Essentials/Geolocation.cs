// Stands in for Xamarin.Essentials Geolocation and Location: the headless phone's GPS answers the
// last position the phone was given (its `location` command), and no fix before that.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Medium = 3
    }

    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        const double EarthRadiusKm = 6371;
        const double KmPerMile = 1.609344;

        public Location(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public bool IsFromMockProvider { get; set; }

        /// <summary>
        /// Great-circle distance by the haversine formula.
        /// </summary>
        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(locationEnd.Latitude - locationStart.Latitude);
            var dLon = Radians(locationEnd.Longitude - locationStart.Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(Radians(locationStart.Latitude)) * Math.Cos(Radians(locationEnd.Latitude)) *
                    Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var km = EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? km / KmPerMile : km;
        }
    }

    public static class Geolocation
    {
        /// <summary>
        /// The position the phone's GPS reports (set by the headless phone); null means no fix.
        /// </summary>
        public static Location DeviceLocation { get; set; }

        /// <summary>
        /// Answers the current position, or null when there is no fix, as the platform does when
        /// none comes within the request's timeout.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();
            var current = DeviceLocation;
            if (current == null)
                return Task.FromResult<Location>(null);
            return Task.FromResult(new Location(current.Latitude, current.Longitude, current.Altitude ?? 0));
        }
    }
}
