/*
 * Carries one latitude and longitude pair as plain fields in event data.
 */
using System;

namespace BeldaZo.DependencyServices
{
    public class UbicacionEventArgs : EventArgs
    {
        public double Latitud;
        public double Longitud;
    }
}
