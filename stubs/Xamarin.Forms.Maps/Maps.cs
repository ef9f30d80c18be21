// Stand-in for the Xamarin.Forms.Maps package, which NuGet does not serve here: the members the
// app calls. A map is a plain view holding its pins; the stand-in phone prints them.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.Maps
{
    public enum MapType { Street, Satellite, Hybrid }

    public enum PinType { Generic, Place, SavedPin, SearchResult }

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

    public class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }
    }

    public class Pin
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public PinType Type { get; set; }
        public Position Position { get; set; }

        public event EventHandler Clicked;

        /// <summary>What a tap on the pin does.</summary>
        public bool SendMarkerClick()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            return false;
        }
    }

    public class Map : View
    {
        public Map() { }

        public Map(MapSpan region)
        {
            VisibleRegion = region;
        }

        public MapType MapType { get; set; }
        public MapSpan VisibleRegion { get; }
        public IList<Pin> Pins { get; } = new List<Pin>();
    }
}
