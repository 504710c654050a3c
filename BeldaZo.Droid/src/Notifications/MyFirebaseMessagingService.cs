/*
 * Turns each incoming push into a system notification and then starts BadgeService.
 * OnMessageReceived passes the push's data map to SendNotification. SendNotification copies a
 * fixed set of keys into an intent for MainActivity and wraps that intent in a one-shot pending
 * intent. It then posts the notification on the channel named by the notification_channel_id
 * string.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Messaging;

namespace BeldaZo.Droid.Notifications
{
    /// <summary>
    /// Receives the pushes: posts a notification that opens MainActivity with the push's data as
    /// extras, and starts BadgeService, which counts it.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";

        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(TAG, "Push received");
            SendNotification(message.Data);
            StartService(new Intent(this, typeof(BadgeService)));
        }

        void SendNotification(IDictionary<string, string> data)
        {
            var intent = new Intent(this, typeof(MainActivity));
            // ClearTop: when the notification is tapped, any activities above an existing
            // MainActivity in the task are closed instead of a new copy being stacked on top.
            intent.AddFlags(ActivityFlags.ClearTop);
            // Only these five keys are copied. A key missing from the push is left out of the
            // extras rather than added empty.
            foreach (var extra in new[] { "parameters", "pageToOpen", "title", "message", "notificacion" })
            {
                if (data.TryGetValue(extra, out string value))
                {
                    intent.PutExtra(extra, value);
                }
            }
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

            // A missing title or message leaves the out value null, so the notification then has
            // no title or no text.
            data.TryGetValue("title", out string title);
            data.TryGetValue("message", out string text);
            var notification = new Notification.Builder(this, GetString(Resource.String.notification_channel_id))
                .SetContentTitle(title)
                .SetContentText(text)
                .SetSmallIcon(Resource.Drawable.notification_icon)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .Build();

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            // Every push uses the fixed id 0, so a new push replaces the notification still shown
            // from the previous one instead of adding a second one.
            notificationManager.Notify(0, notification);
        }
    }
}
