/*
 * Keeps one process-wide connection to LocationService. StartLocationService starts the service,
 * so it survives an unbind, and also binds to it. When the system connects, the nested connection
 * stores the binder, marks it bound and raises its event, which the singleton Current re-raises as
 * LocationServiceConnected. The LocationService property reads through that binder and is null
 * until then. StopLocationService unbinds only while the binder is marked bound, then stops the
 * service.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace BeldaZo.Droid.Services
{
    /// <summary>
    /// Starts, binds and stops the LocationService through the application context, and tells
    /// when the binding connects.
    /// </summary>
    public class AppLocationService
    {
        /// <summary>
        /// Static, so the static Start and Stop methods and the Current instance all use this one
        /// connection.
        /// </summary>
        static readonly LocationServiceConnection locationServiceConnection = new LocationServiceConnection();

        public static AppLocationService Current { get; } = new AppLocationService();

        public event EventHandler<ServiceConnectedEventArgs> LocationServiceConnected = delegate { };

        AppLocationService()
        {
            // This field is declared before Current, so the connection already exists when this
            // constructor runs during static initialization and can be subscribed to once.
            locationServiceConnection.ServiceConnected += (sender, e) => LocationServiceConnected(this, e);
        }

        /// <summary>
        /// The running service, once the binding has connected.
        /// </summary>
        public LocationService LocationService => locationServiceConnection.Binder?.Service;

        public static void StartLocationService()
        {
            var locationServiceIntent = new Intent(Application.Context, typeof(LocationService));
            Application.Context.StartService(locationServiceIntent);
            Application.Context.BindService(locationServiceIntent, locationServiceConnection, Bind.AutoCreate);
        }

        public static void StopLocationService()
        {
            if (locationServiceConnection.Binder?.IsBound == true)
            {
                Application.Context.UnbindService(locationServiceConnection);
                // Cleared here because Android does not call OnServiceDisconnected for an unbind
                // the app asks for itself. This keeps a later stop from unbinding a second time.
                locationServiceConnection.Binder.IsBound = false;
            }
            Application.Context.StopService(new Intent(Application.Context, typeof(LocationService)));
        }

        /// <summary>
        /// Hands on the binder it gets, marked bound.
        /// </summary>
        class LocationServiceConnection : Java.Lang.Object, IServiceConnection
        {
            public event EventHandler<ServiceConnectedEventArgs> ServiceConnected = delegate { };

            public LocationServiceBinder Binder { get; private set; }

            public void OnServiceConnected(ComponentName name, IBinder service)
            {
                // A binder of another type leaves Binder null, and then no bound mark is set and
                // no event is raised.
                Binder = service as LocationServiceBinder;
                if (Binder != null)
                {
                    Binder.IsBound = true;
                    ServiceConnected(this, new ServiceConnectedEventArgs { Binder = service });
                }
            }

            public void OnServiceDisconnected(ComponentName name)
            {
                if (Binder != null)
                {
                    Binder.IsBound = false;
                }
            }
        }
    }
}
