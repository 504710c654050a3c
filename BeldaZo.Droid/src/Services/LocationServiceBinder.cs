/*
 * Gives a bound client the LocationService it was constructed with, via a read-only property, and
 * carries an IsBound flag this class never reads.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

namespace BeldaZo.Droid.Services
{
    public class LocationServiceBinder : Binder
    {
        public LocationServiceBinder(LocationService service)
        {
            this.service = service;
        }
        protected LocationService service;

        public LocationService Service
        {
            get
            {
                return service;
            }
        }
        public bool IsBound { get; set; }
    }
}
