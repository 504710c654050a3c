namespace BeldaZo.Entities
{
    public class MapImage
    {
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        public int Zoom { get;   }
        public int SizeHeight { get; }
        public int SizeWidth { get; }

        public MapImage(double latitud, double longitud)
        {
            Latitud = latitud;
            Longitud = longitud;
            // Zoom and size are fixed here and read-only afterwards; only the coordinates can
            // change.
            Zoom = 15;
            SizeHeight = 200;
            SizeWidth = 600;
        }

        public string GetUri()
        {
            // The marker sits on the map centre, and string.Format writes the coordinates with the
            // invariant culture, as the map server reads them.
            var uri = string.Format(System.Globalization.CultureInfo.InvariantCulture, "https://maps.googleapis.com/maps/api/staticmap?center={0},{1}&zoom={2}&size={3}x{4}&maptype=roadmap&markers={5},{6}&language=es&region=MX", Latitud, Longitud, Zoom, SizeWidth, SizeHeight, Latitud, Longitud);

            return uri;
        }
    }
}
