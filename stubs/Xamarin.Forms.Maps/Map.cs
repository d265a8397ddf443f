// Stands in for the Xamarin.Forms.Maps package: no map is drawn here. Map keeps the region it
// was moved to and shows each of its pins as a label (the pin's Label, then its Address).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street
    }

    public enum PinType
    {
        Place
    }

    public class Map : StackLayout
    {
        private readonly ObservableCollection<Pin> pins = new ObservableCollection<Pin>();

        public Map()
        {
            pins.CollectionChanged += OnPinsChanged;
        }

        public IList<Pin> Pins => pins;

        /// <summary>The region of the last MoveToRegion; null until then.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public bool HasScrollEnabled { get; set; }

        public bool HasZoomEnabled { get; set; }

        public bool IsShowingUser { get; set; }

        public MapType MapType { get; set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
        }

        private void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Children.Clear();
            foreach (var pin in pins)
            {
                var lines = new[] { pin.Label, pin.Address }.Where(line => !string.IsNullOrEmpty(line));
                Children.Add(new Label { Text = string.Join("\n", lines) });
            }
        }
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public sealed class Distance
    {
        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
    }

    /// <summary>A circle on the map: its centre and radius.</summary>
    public sealed class MapSpan
    {
        private MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        // No map is drawn on the headless phone: nothing to set up.
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }
}
