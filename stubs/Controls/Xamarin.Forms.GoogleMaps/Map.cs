// Stand-in for Xamarin.Forms.GoogleMaps: the Map element with its camera, settings and style; no
// map is drawn here.
namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Position keeps latitude and longitude as given; the library's Position clamps them to
    /// -90..90 and -180..180.
    /// </summary>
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

    public sealed class CameraUpdate
    {
        internal CameraUpdate(Position position, double zoom)
        {
            Position = position;
            Zoom = zoom;
        }

        public Position Position { get; }
        public double Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate(position, zoom);
    }

    public sealed class MapStyle
    {
        MapStyle(string jsonStyle) { JsonStyle = jsonStyle; }

        public string JsonStyle { get; }

        public static MapStyle FromJson(string json) => new MapStyle(json);
    }

    public sealed class UiSettings
    {
        public bool ZoomControlsEnabled { get; set; } = true;
        public bool CompassEnabled { get; set; } = true;
        public bool MapToolbarEnabled { get; set; } = true;
    }

    public class Map : View
    {
        public CameraUpdate InitialCameraUpdate { get; set; }
        public UiSettings UiSettings { get; } = new UiSettings();
        public MapStyle MapStyle { get; set; }
    }
}
