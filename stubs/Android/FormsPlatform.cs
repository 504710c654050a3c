// Stand-in of the Xamarin.Forms Android platform: Forms.Init, FormsAppCompatActivity, the exported
// renderers and the platform that shows the app's pages on the stand-in device. Nothing is drawn:
// pages are marked platform-enabled, list rows realized, renderers created and dialogs answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(AndroidDevice.Current);
            Device.Info = new AndroidDeviceInfo();
            // Every device counts as a phone in this stub, whereas Xamarin.Forms on Android picks
            // Tablet when the screen's smallest width is large enough.
            Device.SetIdiom(TargetIdiom.Phone);
            // The system resources are an empty dictionary here, while Xamarin.Forms on Android
            // fills them with the Device.Styles entries such as TitleStyle and BodyStyle, so a
            // dynamic resource with one of those keys finds nothing in this stub.
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        sealed class AndroidDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// The screen is fixed here at 1080 by 1920 pixels with a scale of 3, which gives 360
            /// by 640 units, while Xamarin.Forms reads these sizes from the device's display
            /// metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        /// <param name="handler">The element type.</param>
        /// <param name="target">The renderer type.</param>
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
            ElementType = handler;
            RendererType = target;
        }

        public Type ElementType { get; }
        public Type RendererType { get; }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        readonly AndroidDevice _device;

        public AndroidPlatformServices(AndroidDevice device) { _device = device; }

        public bool IsInvokeRequired => !_device.IsMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light in this stub, whereas Xamarin.Forms reads dark or light mode from the UI
        /// mode of the Android configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _device.Post(action);
        public Ticker CreateTicker() => new AnimationsOff();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("X2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
                return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage(Path.Combine(Path.GetTempPath(), "beldazo-cache"));

        /// <summary>
        /// The URI is only added to the device's OpenedUris list here, while Xamarin.Forms on
        /// Android starts a view intent for it, which opens another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => _device.OpenedUris.Add(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _device.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() { }

        /// <summary>
        /// Every view measures as at most 100 by 40 here, cut down to the constraints and whatever
        /// its content, whereas Xamarin.Forms has the view's native renderer measure it.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));

        /// <summary>The app's own storage: a folder of the device.</summary>
        sealed class AppStorage : IIsolatedStorageFile
        {
            readonly string _root;

            public AppStorage(string root) { _root = Directory.CreateDirectory(root).FullName; }

            string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        /// <summary>The device has animations turned off, so every animation ends at once.</summary>
        sealed class AnimationsOff : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public class LabelRenderer : IVisualElementRenderer
    {
        public TextView Control { get; private set; }
        public Label Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (Label)element;
            if (Control == null)
                Control = new TextView(Forms.Context);
            Control.Text = Element.Text;
            Element.PropertyChanged += (sender, e) =>
            {
                Control.Text = Element.Text;
                Control.RequestLayout();
            };
            OnElementChanged(new ElementChangedEventArgs<Label>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Label> e) { }
    }

    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            new AppPlatform(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            Application.Current?.SendStart();
        }
    }

    /// <summary>
    /// Shows the app's MainPage, or the top of its modal stack, on the device: after each frame it
    /// marks the MainPage and its modals platform-enabled, realizes list rows, creates the
    /// exported renderers, sends Appearing and Disappearing, and answers dialogs.
    /// </summary>
    public sealed class AppPlatform : INavigation
    {
        static readonly ConditionalWeakTable<Element, IVisualElementRenderer> Renderers = new ConditionalWeakTable<Element, IVisualElementRenderer>();
        static Dictionary<Type, Type> _handlers;
        readonly Application _application;
        readonly List<Page> _modals = new List<Page>();
        List<Page> _shown = new List<Page>();

        public AppPlatform(Application application)
        {
            Current = this;
            _application = application;
            application.NavigationProxy.Inner = this;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    _modals.Clear();
            };
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                // Xamarin.Forms shows an Android dialog and waits for a tap, but here the alert is
                // answered on the next device post from the queued reply. With accept "OK" and
                // cancel "No", a reply of "OK" or true gives true, and "No" or false gives false.
                // An empty queue gives true, or false when the alert has no accept button.
                Dialogs.Add(new Dialog(args.Title, args.Message, new[] { args.Accept, args.Cancel }.Where(b => b != null).ToArray()));
                var reply = Replies.Count > 0 ? Replies.Dequeue() : null;
                AndroidDevice.Current.Post(() => args.SetResult(reply == null ? args.Accept != null : Equals(reply, args.Accept) || Equals(reply, true)));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) =>
            {
                Dialogs.Add(new Dialog(args.Title, null, args.Buttons.Concat(new[] { args.Cancel, args.Destruction }).Where(b => b != null).ToArray()));
                var reply = Replies.Count > 0 ? Replies.Dequeue() : null;
                // The sheet answers with the queued reply when it is a string, even one not among
                // its buttons, else with the cancel text, which may be null.
                AndroidDevice.Current.Post(() => args.SetResult(reply as string ?? args.Cancel));
            });
            AndroidDevice.Current.Idle += Frame;
            Frame();
        }

        public static AppPlatform Current { get; private set; }

        /// <summary>Every alert and action sheet shown, in order.</summary>
        public List<Dialog> Dialogs { get; } = new List<Dialog>();

        /// <summary>
        /// The user's answers to the next dialogs: a button's text (or true/false for an alert).
        /// With none queued, an alert answers its accept button and a sheet its cancel button.
        /// </summary>
        public Queue<object> Replies { get; } = new Queue<object>();

        /// <summary>The page on screen: the top modal page, else the MainPage.</summary>
        public Page Top => _modals.Count > 0 ? _modals[_modals.Count - 1] : _application.MainPage;

        public static IVisualElementRenderer GetRenderer(Element element) => Renderers.TryGetValue(element, out var r) ? r : null;

        void Frame()
        {
            if (Application.Current != _application || Top == null)
                return;
            // The pages under the top modal stay on screen, so they too are platform-enabled.
            var shown = new List<Page>();
            foreach (var page in new[] { _application.MainPage }.Concat(_modals).ToList())
                Show(page, shown, page == Top);
            foreach (var page in _shown.Except(shown).ToList())
                page.SendDisappearing();
            foreach (var page in shown.Except(_shown).ToList())
                page.SendAppearing();
            _shown = shown;
        }

        void Show(Element element, List<Page> shown, bool visible)
        {
            if (element == null)
                return;
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                Render(visual);
            }
            if (element is Page page && visible)
                shown.Add(page);

            switch (element)
            {
                case NavigationPage navigation:
                    Show(navigation.CurrentPage, shown, visible);
                    break;
                case TabbedPage tabs:
                    foreach (var child in tabs.Children)
                        Show(child, shown, visible && child == tabs.CurrentPage);
                    break;
                case MasterDetailPage masterDetail:
                    Show(masterDetail.Master, shown, visible);
                    Show(masterDetail.Detail, shown, visible);
                    break;
                case ListView list:
                    Show(list.HeaderElement, shown, visible);
                    foreach (Cell cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems)
                        Show((cell as ViewCell)?.View, shown, visible);
                    Show(list.FooterElement, shown, visible);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                        Show(child, shown, visible);
                    break;
            }
        }

        static void Render(VisualElement element)
        {
            if (!Renderers.TryGetValue(element, out var renderer))
            {
                _handlers = _handlers ?? AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>())
                    .GroupBy(a => a.ElementType).ToDictionary(g => g.Key, g => g.Last().RendererType);
                var type = element.GetType();
                while (type != null && !_handlers.ContainsKey(type))
                    type = type.BaseType;
                if (type == null)
                    return;
                renderer = (IVisualElementRenderer)Activator.CreateInstance(_handlers[type]);
                renderer.SetElement(element);
                Renderers.Add(element, renderer);
            }
            (renderer as LabelRenderer)?.Control.LayoutIfRequested();
        }

        /// <summary>The process ended: its subscriptions go with it.</summary>
        internal static void ProcessEnded()
        {
            var clear = typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
            clear.Invoke(clear.IsStatic ? null : MessagingCenter.Instance, null);
            Current = null;
        }

        public IReadOnlyList<Page> ModalStack => _modals;
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            _modals.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var page = _modals[_modals.Count - 1];
            _modals.RemoveAt(_modals.Count - 1);
            return Task.FromResult(page);
        }

        const string NoNavigationPage = "PushAsync is not supported globally on Android, please use a NavigationPage.";
        public Task PushAsync(Page page) => throw new InvalidOperationException(NoNavigationPage);
        public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException(NoNavigationPage);
        public Task<Page> PopAsync() => throw new InvalidOperationException(NoNavigationPage);
        public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException(NoNavigationPage);
        public Task PopToRootAsync() => throw new InvalidOperationException(NoNavigationPage);
        public Task PopToRootAsync(bool animated) => throw new InvalidOperationException(NoNavigationPage);
        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException(NoNavigationPage);
        public void RemovePage(Page page) => throw new InvalidOperationException(NoNavigationPage);
    }

    /// <summary>An alert or action sheet as the user saw it.</summary>
    public sealed class Dialog
    {
        public Dialog(string title, string message, string[] buttons)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
        }

        public string Title { get; }
        public string Message { get; }
        public string[] Buttons { get; }

        public override string ToString() => $"{Title}: {Message} [{string.Join(", ", Buttons)}]";
    }
}
