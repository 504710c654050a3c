/*
 * Registered as the Xamarin.Forms dependency for IUbicacionService, it starts the app location
 * service and waits for it to connect. It then copies each location change into Settings and
 * raises OnUbicacionChanged with the coordinates. Detener removes both subscriptions.
 */
using Android.Locations;
using BeldaZo.DependencyServices;
using BeldaZo.Droid.Services;
using System;
using Xamarin.Forms;

[assembly: Dependency(typeof(UbicacionService))]

namespace BeldaZo.Droid.Services
{
    public class UbicacionService : IUbicacionService
    {

        public event EventHandler OnUbicacionChanged;

        public void Iniciar()
        {
            AppLocationService.StartLocationService();
            // The location handler is attached only once the connected event supplies a
            // LocationService.
            AppLocationService.Current.LocationServiceConnected += Current_LocationServiceConnected;
        }

        void Current_LocationServiceConnected(object sender, ServiceConnectedEventArgs e)
        {
            Console.WriteLine("ServiceConnected Event Raised");
            // notifies us of location changes from the system
            AppLocationService.Current.LocationService.LocationChanged += HandleLocationChanged;
        }

        public void Detener()
        {
            //Detener el servicio
            AppLocationService.StopLocationService();
            AppLocationService.Current.LocationServiceConnected -= Current_LocationServiceConnected;
            // Removing a handler that was never added does nothing for a C# event.
            AppLocationService.Current.LocationService.LocationChanged -= HandleLocationChanged;
        }
        
        public void HandleLocationChanged(object sender, LocationChangedEventArgs e)
        {
            var location = e.Location;
            Console.WriteLine("Foreground updating");

            // The position is saved to Settings before the event fires, so handlers that read
            // Settings see the new position.
            Entities.Settings.Latitud = location.Latitude;
            Entities.Settings.Longitud = location.Longitude;

            var locationEventArgs = new UbicacionEventArgs
            {
                Latitud = location.Latitude,
                Longitud = location.Longitude
            };
            // Handlers must cast EventArgs to UbicacionEventArgs to read the coordinates.
            OnUbicacionChanged?.Invoke(this, locationEventArgs);

            Console.WriteLine("Altitude: " + location.Altitude + " meters");
            Console.WriteLine("Longitude: " + location.Longitude);
            Console.WriteLine("Latitude: " + location.Latitude);
            Console.WriteLine("Speed: " + location.Speed);
        }
    }
}
