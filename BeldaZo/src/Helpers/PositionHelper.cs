/*
 * Computes the great-circle distance between two latitude/longitude points given in degrees, using
 * the spherical law of cosines. The result is in miles by default, kilometres for unit 'K' or
 * nautical miles for 'N'.
 */
using System;

namespace BeldaZo.Helpers
{
    public class PositionHelper
    {
        public double Distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            double theta = lon1 - lon2;
            double dist = Math.Sin(Deg2rad(lat1)) * Math.Sin(Deg2rad(lat2)) + Math.Cos(Deg2rad(lat1)) * Math.Cos(Deg2rad(lat2)) * Math.Cos(Deg2rad(theta));
            // Rounding can push the cosine just past 1 for equal or very close points, and Acos
            // would then give NaN. Clamping keeps equal points at distance 0.
            dist = Math.Min(1.0, Math.Max(-1.0, dist));
            dist = Math.Acos(dist);
            dist = Rad2deg(dist);
            // Degrees of arc times 60 gives nautical miles, and times 1.1515 statute miles. For
            // example, 1 degree is about 69.09 miles, or 111.2 km with 'K'. Any other unit
            // character, including lowercase, leaves miles.
            dist = dist * 60 * 1.1515;
            if (unit == 'K')
            {
                dist = dist * 1.609344;
            }
            else if (unit == 'N')
            {
                dist = dist * 0.8684;
            }
            return (dist);
        }

        public double Deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        public double Rad2deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }

    }

}
