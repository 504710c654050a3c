// Stand-in of an Android device and its OS, as far as the app needs one: one main thread with its
// own SynchronizationContext, the launched activity, started and bound services, posted
// notifications, permissions, assets and resources of the app head, and a location test provider.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;

namespace Android.Host
{
    public sealed class AndroidDevice : IDisposable
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;
        readonly Dictionary<Type, Service> _services = new Dictionary<Type, Service>();
        readonly HashSet<Type> _started = new HashSet<Type>();
        readonly List<(IServiceConnection Connection, Type Service)> _bindings = new List<(IServiceConnection, Type)>();
        readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        Assembly _app;

        public static AndroidDevice Current { get; private set; }

        /// <param name="headFolder">The app head's folder, holding Assets/ and Resources/.</param>
        public AndroidDevice(string headFolder)
        {
            HeadFolder = headFolder;
            foreach (var file in Directory.GetFiles(Path.Combine(headFolder, "Resources", "values"), "*.xml"))
                foreach (var s in XDocument.Load(file).Root.Elements("string"))
                    _strings[(string)s.Attribute("name")] = s.Value;
            Current = this;
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public string HeadFolder { get; }

        /// <summary>The activity on screen (the launched SingleTask activity).</summary>
        public Activity Activity { get; private set; }

        /// <summary>Every Uri the app asked the device to open (a dialer, a browser).</summary>
        public List<Uri> OpenedUris { get; } = new List<Uri>();
        public List<string[]> PermissionRequests { get; } = new List<string[]>();
        public HashSet<string> GrantedPermissions { get; } = new HashSet<string>();
        public LocationManager LocationManager { get; } = new LocationManager();
        public NotificationManager NotificationManager { get; } = new NotificationManager();
        public IReadOnlyCollection<Service> RunningServices => _services.Values;

        /// <summary>Exceptions that escaped an action on the main thread (an app crash).</summary>
        public List<Exception> Crashes { get; } = new List<Exception>();

        /// <summary>Raised on the main thread each time its queue runs empty (a frame).</summary>
        public event Action Idle;

        public bool IsMainThread => Thread.CurrentThread == _thread;

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                // An exception that escapes is logged and the loop goes on, where Android's main
                // thread would end the process.
                Execute(action);
                if (_queue.Count == 0)
                    Execute(() => Idle?.Invoke());
            }
        }

        void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Crashes.Add(e);
                Console.WriteLine("FATAL EXCEPTION: main " + e);
            }
        }

        public void Post(Action action)
        {
            if (!_queue.IsAddingCompleted)
                _queue.Add(action);
        }

        /// <summary>Runs the function on the main thread and returns its result.</summary>
        public T Run<T>(Func<T> function)
        {
            if (IsMainThread)
                return function();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = function(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                if (!done.Wait(TimeSpan.FromSeconds(30)))
                    throw new TimeoutException("The main thread did not answer.");
            }
            if (error != null)
                throw new InvalidOperationException("Failed on the main thread: " + error.Message, error);
            return result;
        }

        public void Run(Action action) => Run(() => { action(); return true; });

        /// <summary>Waits until the condition, read on the main thread, holds.</summary>
        public void Until(Func<bool> condition, int timeoutMs = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!Run(condition))
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("The condition was not met in time.");
                Thread.Sleep(20);
            }
        }

        /// <summary>Starts the app's process for its services alone, with no activity created.</summary>
        public void StartProcess(Assembly app) => _app = app;

        /// <summary>Launches the MainLauncher activity of the app assembly: create, then start.</summary>
        public Activity Launch(Assembly app)
        {
            _app = app;
            var type = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Run(() => Create(type, new Intent(Application.Context, type)));
        }

        Activity Create(Type type, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Activity = activity;
            activity.PerformCreate(null);
            activity.PerformStart();
            return activity;
        }

        /// <summary>startActivity: a SingleTask activity that runs gets the intent in OnNewIntent.</summary>
        public void StartActivity(Intent intent)
        {
            var attribute = intent.Component.GetCustomAttribute<ActivityAttribute>();
            // Otherwise a new activity is created and made current; the one it replaces gets no
            // pause, stop or destroy call, unlike Android.
            if (Activity != null && Activity.GetType() == intent.Component && attribute?.LaunchMode == LaunchMode.SingleTask)
                Activity.PerformNewIntent(intent);
            else
                Create(intent.Component, intent);
        }

        public void StartService(Intent intent)
        {
            var service = ServiceOf(intent.Component);
            _started.Add(intent.Component);
            // Each call passes flags 0 and startId 1, where Android gives each start request a
            // new, rising startId.
            service.OnStartCommand(intent, 0, 1);
        }

        public void StopService(Type type)
        {
            _started.Remove(type);
            if (!_bindings.Any(b => b.Service == type))
                Destroy(type);
        }

        public bool BindService(Intent intent, IServiceConnection connection)
        {
            var service = ServiceOf(intent.Component);
            _bindings.Add((connection, intent.Component));
            // OnBind runs on every bind here; Android calls it once per intent and hands the kept
            // binder to later clients.
            var binder = service.OnBind(intent);
            var name = new ComponentName(intent.Component);
            Post(() => connection.OnServiceConnected(name, binder));
            return true;
        }

        public void UnbindService(IServiceConnection connection)
        {
            var binding = _bindings.FirstOrDefault(b => b.Connection == connection);
            if (binding.Connection == null)
                throw new ArgumentException("Service not registered: " + connection);
            _bindings.Remove(binding);
            if (!_started.Contains(binding.Service) && !_bindings.Any(b => b.Service == binding.Service))
                Destroy(binding.Service);
        }

        Service ServiceOf(Type type)
        {
            if (!_services.TryGetValue(type, out var service))
            {
                service = (Service)Activator.CreateInstance(type, true);
                _services[type] = service;
                service.OnCreate();
            }
            return service;
        }

        void Destroy(Type type)
        {
            if (_services.Remove(type, out var service))
                service.OnDestroy();
        }

        /// <summary>Delivers a broadcast action to the app's services that filter on it.</summary>
        public IEnumerable<Service> ServicesFor(string action)
        {
            return _app.GetTypes()
                .Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)))
                .Select(ServiceOf).ToList();
        }

        public string GetString(int resId)
        {
            // An unknown id throws InvalidOperationException from First, where Android throws
            // Resources.NotFoundException.
            var field = _app.GetTypes().Where(t => t.Name == "String" && t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields()).First(f => (int)f.GetValue(null) == resId);
            return _strings[field.Name];
        }

        /// <summary>
        /// Only permissions in GrantedPermissions count as granted; Android also grants normal
        /// permissions at install.
        /// </summary>
        public Permission CheckSelfPermission(string permission)
            => GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>Stops the app's process: the main thread ends and what the process held goes.</summary>
        public void Dispose()
        {
            _queue.CompleteAdding();
            _thread.Join(TimeSpan.FromSeconds(10));
            if (Current == this)
                Current = null;
            Xamarin.Forms.Platform.Android.AppPlatform.ProcessEnded();
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly AndroidDevice _device;

            public MainThreadContext(AndroidDevice device) { _device = device; }

            public override void Post(SendOrPostCallback d, object state) => _device.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => _device.Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
