/*
 * Wraps the system LocationManager as a service that is both started and bound. OnStartCommand
 * requests GPS updates with this service as the listener. Each fix arrives in OnLocationChanged
 * and is re-raised as LocationChanged for whoever holds the LocationServiceBinder returned by
 * OnBind. OnDestroy removes the updates again.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Util;
using BeldaZo.Entities;

namespace BeldaZo.Droid.Services
{
    /// <summary>
    /// Bound service that asks the system for location updates and raises LocationChanged for
    /// each fix.
    /// </summary>
    [Service]
    public class LocationService : Service, ILocationListener
    {
        const string TAG = "LocationService";
        LocationManager locationManager;
        IBinder binder;

        public event EventHandler<LocationChangedEventArgs> LocationChanged = delegate { };

        public override IBinder OnBind(Intent intent)
        {
            // Each bind hands out a binder that wraps this instance; that binder is how callers
            // reach LocationChanged.
            binder = new LocationServiceBinder(this);
            return binder;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            StartLocationUpdates();
            // Sticky: if the system kills the process, it recreates the service and calls
            // OnStartCommand again with a null intent, which requests the updates anew.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Updates come at most every Settings.MinTime ms and after Settings.DistanceAccuracy
        /// meters.
        /// </summary>
        public void StartLocationUpdates()
        {
            locationManager = GetSystemService(LocationService) as LocationManager;
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, Settings.MinTime, Settings.DistanceAccuracy, this);
            Log.Debug(TAG, "Location updates requested");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Null-conditional because the service can be destroyed without OnStartCommand ever
            // having run, for example when it was only bound.
            locationManager?.RemoveUpdates(this);
            Log.Debug(TAG, "Location updates removed");
        }

        public void OnLocationChanged(Location location)
        {
            LocationChanged(this, new LocationChangedEventArgs(location));
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, int status, Bundle extras)
        {
        }
    }
}
