using Android.App;
using Android.Util;
using Firebase.Iid;
using WindowsAzure.Messaging;
using System.Collections.Generic;
using BeldaZo.Entities;
using Plugin.DeviceInfo;

namespace BeldaZo.Droid.Notifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";
        NotificationHub hub;

        // Runs when FCM issues a new token and registers that token with the hub.
        public override void OnTokenRefresh()
        {

            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "FCM token refreshed");
            SendRegistrationToServer(refreshedToken);

        }
        void SendRegistrationToServer(string token)
        {
            // The token is stored before registering, so it is kept even if registration throws.
            Settings.RegistrationId = token;
            // Register with Notification Hubs
            hub = new NotificationHub("YOUR_NOTIFICATION_HUB_NAME",
                                "Endpoint=sb://notification-namespace.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_LISTEN_SHARED_ACCESS_KEY", this);

            // The device id is the only tag, which lets the backend target this device. A refresh
            // before MainActivity first runs makes the id, as MainActivity would.
            if (string.IsNullOrWhiteSpace(Settings.DeviceId))
            {
                Settings.DeviceId = CrossDeviceInfo.Current.GenerateAppId(true);
            }
            var tags = new List<string>() { Settings.DeviceId};
            try
            {
                // Clears earlier registrations for this token so repeated refreshes don't add
                // duplicates. A failure is logged and registration goes on.
                hub.UnregisterAll(token);
            }
            catch (System.Exception ex)
            {
               Log.Error(TAG, ex.Message);
            }
            try
            {
                // A failure (no network) is logged, as above, and does not end the service.
                var regID = hub.Register(token, tags.ToArray()).RegistrationId;
                Log.Debug(TAG, $"Successful registration of ID {regID}");
            }
            catch (System.Exception ex)
            {
                Log.Error(TAG, ex.Message);
            }
        }
    }
}
