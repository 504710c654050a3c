// Stand-ins of Firebase Cloud Messaging (FirebaseInstanceIdService, FirebaseInstanceId,
// FirebaseMessagingService, RemoteMessage) and of the Azure Notification Hubs client
// (WindowsAzure.Messaging.NotificationHub): a small working push registry on the device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>The device's registration token, issued by FCM on first use.</summary>
        public string Token { get; private set; } = Guid.NewGuid().ToString("N");

        /// <summary>FCM tells the app's services that filter on the token refresh.</summary>
        public string SendTokenRefresh()
        {
            foreach (var service in AndroidDevice.Current.ServicesFor("com.google.firebase.INSTANCE_ID_EVENT").OfType<FirebaseInstanceIdService>())
                service.OnTokenRefresh();
            return Token;
        }
    }

    public abstract class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }

        public override IBinder OnBind(Intent intent) => null;
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage
    {
        public RemoteMessage(IDictionary<string, string> data) { Data = data; }

        public IDictionary<string, string> Data { get; }

        /// <summary>FCM delivers a data message to the app's messaging services.</summary>
        public static void Deliver(IDictionary<string, string> data)
        {
            foreach (var service in AndroidDevice.Current.ServicesFor("com.google.firebase.MESSAGING_EVENT").OfType<FirebaseMessagingService>())
                service.OnMessageReceived(new RemoteMessage(data));
        }
    }

    public abstract class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }

        public override IBinder OnBind(Intent intent) => null;
    }
}

namespace WindowsAzure.Messaging
{
    public class Registration
    {
        public string RegistrationId { get; internal set; }
        public string PNSHandle { get; internal set; }
        public string[] Tags { get; internal set; }
    }

    public class NotificationHub
    {
        /// <summary>The registrations the hub keeps, per hub path.</summary>
        public static Dictionary<string, List<Registration>> Hubs { get; } = new Dictionary<string, List<Registration>>();

        readonly List<Registration> _registrations;

        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
            if (!Hubs.TryGetValue(notificationHubPath, out _registrations))
                Hubs[notificationHubPath] = _registrations = new List<Registration>();
        }

        /// <summary>Set by a test: the hub cannot be reached and every call fails.</summary>
        public static bool Unreachable { get; set; }

        public Registration Register(string pnsHandle, params string[] tags)
        {
            if (Unreachable)
                throw new System.Net.Http.HttpRequestException("The notification hub cannot be reached.");
            var registration = new Registration { RegistrationId = Guid.NewGuid().ToString(), PNSHandle = pnsHandle, Tags = tags };
            _registrations.Add(registration);
            return registration;
        }

        public void UnregisterAll(string pnsHandle)
        {
            if (Unreachable)
                throw new System.Net.Http.HttpRequestException("The notification hub cannot be reached.");
            _registrations.RemoveAll(r => r.PNSHandle == pnsHandle);
        }
    }
}
