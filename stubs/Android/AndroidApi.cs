// Stand-in of the Android API members that the app head calls, working against AndroidDevice.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Java.Lang
{
    public class Object { }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty in this stub; in Xamarin.Android it refreshes the app's resource id values.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        /// <summary>
        /// Each level writes one console line and returns 0 here, where Android's Log writes to
        /// logcat and returns the number of bytes written.
        /// </summary>
        static int Write(string level, string tag, string msg)
        {
            Console.WriteLine($"{level}/{tag}: {msg}");
            return 0;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Content.Res
{
    /// <summary>The files of the app head's Assets folder; a missing one throws, as on a device.</summary>
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            var path = Path.Combine(AndroidDevice.Current.HeadFolder, "Assets", fileName);
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : System.IO.IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public sealed class Looper
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>Posts to the main thread's queue (the only looper here).</summary>
    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// The looper is ignored: every Post goes to the device's one main thread, where Android
        /// posts to the given looper's thread.
        /// </summary>
        public Handler(Looper looper) { }

        public bool Post(Action action)
        {
            AndroidDevice.Current.Post(action);
            return true;
        }
    }

    public enum BuildVersionCodes { M = 23, N = 24, O = 26, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in device runs Android 9.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, SingleTop = 0x20000000, ClearTop = 0x4000000, ClearTask = 0x8000 }

    [Flags]
    public enum Bind { AutoCreate = 1 }

    public class ComponentName
    {
        public ComponentName(Type component) { ClassName = component.FullName; }

        public string ClassName { get; }
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public class Intent
    {
        readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        /// <summary>
        /// packageContext is ignored and only the component type is kept, where Android takes the
        /// component's package from it.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }

        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags) => SetFlags(Flags | flags);

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;
    }

    /// <summary>What activities, services and the application share: the device's services.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        public AssetManager Assets { get; } = new AssetManager();
        public Context ApplicationContext => Application.Context;

        public string GetString(int resId) => AndroidDevice.Current.GetString(resId);

        public Permission CheckSelfPermission(string permission) => AndroidDevice.Current.CheckSelfPermission(permission);

        public virtual void StartActivity(Intent intent) => AndroidDevice.Current.StartActivity(intent);

        public ComponentName StartService(Intent service)
        {
            AndroidDevice.Current.StartService(service);
            return new ComponentName(service.Component);
        }

        /// <summary>
        /// Returns true even when no such service runs, where Android returns false then.
        /// </summary>
        public bool StopService(Intent service)
        {
            AndroidDevice.Current.StopService(service.Component);
            return true;
        }

        public bool BindService(Intent service, IServiceConnection conn, Bind flags) => AndroidDevice.Current.BindService(service, conn);

        public void UnbindService(IServiceConnection conn) => AndroidDevice.Current.UnbindService(conn);

        /// <summary>
        /// Only the location and notification names give a manager here; any other name gives null,
        /// where Android returns its other system services.
        /// </summary>
        public object GetSystemService(string name)
        {
            switch (name)
            {
                case LocationService: return AndroidDevice.Current.LocationManager;
                case NotificationService: return AndroidDevice.Current.NotificationManager;
                default: return null;
            }
        }
    }
}

namespace Android.App
{
    public class Application : Context
    {
        /// <summary>The application context.</summary>
        public static Context Context { get; } = new Application();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();
        public Intent Intent { get; set; }
        public int Theme { get; private set; }

        public virtual void SetTheme(int resid) => Theme = resid;

        /// <summary>Runs at once on the main thread, else is posted to it.</summary>
        public void RunOnUiThread(Action action)
        {
            if (AndroidDevice.Current.IsMainThread)
                action();
            else
                AndroidDevice.Current.Post(action);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnNewIntent(Intent intent) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
        internal void PerformStart() => OnStart();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        /// <summary>
        /// A foreground service shows its notification while it runs; one on a channel never
        /// created is a bad notification.
        /// </summary>
        public void StartForeground(int id, Notification notification)
        {
            if (!AndroidDevice.Current.NotificationManager.HasChannel(notification.ChannelId))
                throw new InvalidOperationException("Bad notification for startForeground: invalid channel");
            AndroidDevice.Current.NotificationManager.Notify(id, notification);
        }

        public void StopForeground(bool removeNotification)
        {
            // Every ongoing notification is removed, not just this service's own one as on
            // Android.
            if (removeNotification)
                AndroidDevice.Current.NotificationManager.CancelOngoing();
        }

        public void StopSelf() => AndroidDevice.Current.StopService(GetType());
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x8000000 }

    public class PendingIntent
    {
        PendingIntent(Intent intent) { Intent = intent; }

        public Intent Intent { get; }

        /// <summary>
        /// requestCode and flags are ignored and each call wraps its own intent, where Android
        /// matches an existing PendingIntent and reuses or updates it.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        /// <summary>What a tap on the notification does: starts the activity with the intent.</summary>
        public void Send() => AndroidDevice.Current.StartActivity(Intent);
    }

    public class Notification
    {
        public int Id { get; internal set; }
        public string ChannelId { get; private set; }
        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public int SmallIcon { get; private set; }
        public bool Ongoing { get; private set; }
        public bool AutoCancel { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public class Builder
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context) { }

            public Builder(Context context, string channelId) { _notification.ChannelId = channelId; }

            public Builder SetContentTitle(string title) { _notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { _notification.ContentText = text; return this; }
            public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }
            public Builder SetOngoing(bool ongoing) { _notification.Ongoing = ongoing; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Notification Build() => _notification;
        }
    }

    public enum NotificationImportance { Default = 3 }

    public class NotificationChannel
    {
        /// <summary>
        /// Name and importance are dropped; only the id is kept.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; }

        public string Id { get; }
    }

    /// <summary>
    /// The status bar: the notifications posted, one per id. As from Android 8, a notification
    /// whose channel was never created is not posted.
    /// </summary>
    public class NotificationManager
    {
        readonly HashSet<string> _channels = new HashSet<string>();

        public List<Notification> Posted { get; } = new List<Notification>();

        public void CreateNotificationChannel(NotificationChannel channel) => _channels.Add(channel.Id);

        internal bool HasChannel(string channelId) => channelId != null && _channels.Contains(channelId);

        public void Notify(int id, Notification notification)
        {
            if (!HasChannel(notification.ChannelId))
                return;
            Posted.RemoveAll(n => n.Id == id);
            notification.Id = id;
            Posted.Add(notification);
        }

        internal void CancelOngoing() => Posted.RemoveAll(n => n.Ongoing);
    }
}

namespace Android.Support.V4.App
{
    /// <summary>
    /// RequestPermissions only records the permissions; no OnRequestPermissionsResult call follows,
    /// unlike Android, which calls back once the user answers.
    /// </summary>
    public static class ActivityCompat
    {
        /// <summary>The device asks the user; the request is recorded.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
            => AndroidDevice.Current.PermissionRequests.Add(permissions);
    }
}

namespace Android.Views
{
    public enum WindowFeatures { ActionBar = 8 }

    public class Window
    {
        /// <summary>
        /// Always returns true and never throws, where Android throws once content has been set.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
    }

    public class LayoutChangeEventArgs : EventArgs { }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public enum TruncateAt { Start, Middle, End, Marquee }
    }
}

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags { AntiAlias = 1, UnderlineText = 8, StrikeThruText = 16 }

    public class Typeface
    {
        Typeface(string asset) { Asset = asset; }

        /// <summary>The asset the font was loaded from.</summary>
        public string Asset { get; }

        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            // The asset is only opened to check that it exists; its bytes are never read as a
            // font, so any file passes.
            using (mgr.Open(path)) { }
            return new Typeface(path);
        }
    }
}

namespace Android.Widget
{
    public class TextView : Java.Lang.Object
    {
        bool _layoutRequested = true;

        public TextView(Context context) { }

        public string Text { get; set; }
        public Android.Graphics.Typeface Typeface { get; set; }
        public Android.Graphics.PaintFlags PaintFlags { get; set; }
        public Android.Text.TextUtils.TruncateAt? Ellipsize { get; set; }
        public int MaxLines { get; private set; } = int.MaxValue;

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        /// <summary>As on Android, setting the line limit asks for a layout.</summary>
        public void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
            RequestLayout();
        }

        public void RequestLayout() => _layoutRequested = true;

        public bool IsLayoutRequested => _layoutRequested;

        /// <summary>The layout pass of a frame: lays the view out when it asked for it.</summary>
        public void LayoutIfRequested()
        {
            if (!_layoutRequested)
                return;
            _layoutRequested = false;
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs());
        }
    }
}

namespace Android.Locations
{
    public class Location
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Speed { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, int status, Bundle extras);
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public LocationChangedEventArgs(Location location) { Location = location; }

        public Location Location { get; }
    }

    /// <summary>Location updates; a fix set on the test provider reaches the registered listeners.</summary>
    public class LocationManager
    {
        public const string GpsProvider = "gps";

        readonly List<ILocationListener> _listeners = new List<ILocationListener>();

        /// <summary>
        /// provider, minTime and minDistance are ignored: a listener gets every test fix, and
        /// registering it again changes nothing, where Android replaces its earlier request.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            if (!_listeners.Contains(listener))
                _listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener) => _listeners.Remove(listener);

        /// <summary>The test provider: the fix is delivered on the main thread, as the system does.</summary>
        public void SetTestProviderLocation(string provider, Location location)
            => AndroidDevice.Current.Post(() =>
            {
                foreach (var listener in _listeners.ToArray())
                    listener.OnLocationChanged(location);
            });
    }
}
