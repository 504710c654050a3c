using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace BeldaZo.Droid.Notifications
{
    /// <summary>
    /// Each start adds one to the stored notification count, shows it on the launcher badge, then
    /// stops.
    /// </summary>
    [Service]
    class BadgeService : Service
    {
        /// <summary>
        /// Goes to the foreground first, since from Android 8 a started service must call
        /// StartForeground promptly.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Crear la notificación de "sesión iniciada"
            RegisterForegroundService();

            try
            {
                // Count and badge change on the UI thread, which runs even when no activity was
                // created. Any failure is swallowed so the service still stops.
                new Handler(Looper.MainLooper).Post(() => {
                    try {
                        // The count goes up before the badge is set, so the badge includes this
                        // notification, e.g. 3 becomes 4.
                        Entities.Settings.Notificaciones++;
                        Plugin.Badge.CrossBadge.Current.SetBadge(Entities.Settings.Notificaciones);
                    } catch (Exception ex)
                    {

                    }
                });
            }
            catch(Exception e) {
            }

            // Finalizar el Service
            StopForeground(true);
            // This runs right after posting, so the increment can happen after the service has
            // stopped.
            StopSelf();

            return base.OnStartCommand(intent, flags, startId);
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        private void RegisterForegroundService()
        {
            Notification notification;

            // Dependiendo de la versión de Android se crea la notificación de una forma u otra.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // From API 26 a notification needs a channel, whose id comes from resources.
                var notificationChannelId = GetString(Resource.String.notification_channel_id);

                notification = new Notification.Builder(this, notificationChannelId)
                  .SetContentTitle("BrideraHome")
                  .SetContentText("BrideraHome")
                  .SetSmallIcon(Resource.Drawable.notification_icon)
                  .SetContentIntent(BuildIntentToShowMainActivity())
                  .SetOngoing(true)
                  .Build();
            }
            else
            {
                notification = new Notification.Builder(this)
                  .SetContentTitle("BrideraHome")
                  .SetContentText("BrideraHome")
                  .SetSmallIcon(Resource.Drawable.notification_icon)
                  .SetContentIntent(BuildIntentToShowMainActivity())
                  .SetOngoing(true)
                  .Build();
            }
            
            // Empieza el canal de notificación en modo foreground
            StartForeground(1340, notification);
        }

        private PendingIntent BuildIntentToShowMainActivity()
        {
            var notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);

            // Request code 0 with UpdateCurrent reuses one pending intent on every start.
            var pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent);

            return pendingIntent;
        }
    }
}
