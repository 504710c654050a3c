/*
 * Carries the IBinder delivered to service-connected event handlers.
 */
using System;
using Android.OS;

namespace BeldaZo.Droid.Services
{
    public class ServiceConnectedEventArgs : EventArgs
    {
        public IBinder Binder { get; set; }
    }
}
