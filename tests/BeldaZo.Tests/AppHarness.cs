using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.Host;
using BeldaZo.Droid;
using BeldaZo.Entities;
using BeldaZo.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BeldaZo.Tests
{
    /// <summary>
    /// The app as a user meets it: the back-end stand-in on a free loopback port with the tests'
    /// seed, the settings in a folder of the test's own and pointed at that server, and
    /// MainActivity launched on the stand-in Android device.
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        public const string Agente = "agente@bridera.example";
        public const string Propietario = "propietario@bridera.example";
        readonly Process _server;

        public AppHarness(string culture = "es", string seed = "seed.tests.json")
        {
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(culture);
            Folder = Directory.CreateTempSubdirectory("beldazo").FullName;
            Environment.SetEnvironmentVariable("BELDAZO_DATA", Path.Combine(Folder, "data"));
            Environment.SetEnvironmentVariable("BELDAZO_MEDIA", null);

            var port = FreePort();
            Address = $"http://127.0.0.1:{port}/";
            _server = Process.Start(new ProcessStartInfo("dotnet", $"ApiServer.dll --urls {Address} --seed {seed}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true
            });
            _server.OutputDataReceived += (s, e) => ServerLog.Add(e.Data);
            _server.BeginOutputReadLine();
            WaitForPort(port);
            Settings.TokenUri = Address + "token";
            Settings.ApiUri = Address + "Api/";
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Waits for a server to listen on the loopback port.</summary>
        public static void WaitForPort(int port)
        {
            for (var tries = 0; ; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException) when (tries < 300)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public string Folder { get; }
        public string Address { get; }
        public List<string> ServerLog { get; } = new List<string>();
        public AndroidDevice Device { get; private set; }
        public AppPlatform Platform => AppPlatform.Current;

        /// <summary>The stored state of a user who signed in before and was confirmed.</summary>
        public static void SignedIn(string user, string password)
        {
            Settings.Registrado = true;
            Settings.Confirmado = true;
            Settings.User = user;
            Settings.Password = password;
        }

        public AppHarness Launch(params string[] grantedPermissions)
        {
            Device = new AndroidDevice(AppContext.BaseDirectory);
            Device.GrantedPermissions.UnionWith(grantedPermissions);
            Device.Launch(typeof(MainActivity).Assembly);
            return this;
        }

        /// <summary>A new process that the device starts for a service (a push, a token refresh):
        /// no activity has been created in it.</summary>
        public AppHarness StartProcess()
        {
            Device = new AndroidDevice(AppContext.BaseDirectory);
            Device.StartProcess(typeof(MainActivity).Assembly);
            MainActivity.instance = null;
            return this;
        }

        /// <summary>Waits for the page of that type to be on screen and returns it.</summary>
        public T Shown<T>(Func<T, bool> ready = null) where T : Page
        {
            T page = null;
            Device.Until(() => (page = Visible().OfType<T>().FirstOrDefault()) != null && (ready == null || ready(page)));
            return page;
        }

        /// <summary>The pages on screen, from the top one down through its containers.</summary>
        public IEnumerable<Page> Visible()
        {
            var page = Platform?.Top;
            while (page != null)
            {
                yield return page;
                page = page is NavigationPage n ? n.CurrentPage
                    : page is TabbedPage t ? t.CurrentPage
                    : page is MasterDetailPage m ? m.Detail : null;
            }
        }

        /// <summary>Every element under the root, list rows included.</summary>
        public static IEnumerable<Element> All(Element root)
        {
            var children = root is ListView list
                ? ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Element>()
                : ((IElementController)root).LogicalChildren;
            return new[] { root }.Concat(children.SelectMany(All));
        }

        public static IEnumerable<T> All<T>(Element root) => All(root).OfType<T>();

        public static IEnumerable<string> Texts(Element root)
            => All<Label>(root).Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).Select(l => l.Text);

        public void Run(Action action) => Device.Run(action);

        public T Run<T>(Func<T> function) => Device.Run(function);

        public void Until(Func<bool> condition) => Device.Until(condition);

        public void Type(Page page, int entry, string text) => Run(() => All<Entry>(page).ElementAt(entry).Text = text);

        /// <summary>Taps the button, link or icon that shows the text.</summary>
        public void Tap(Element root, string text) => Run(() =>
        {
            View view = All<Label>(root).First(l => l.Text == text && l.IsVisible);
            while (!view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                view = (View)view.Parent;
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        });

        public void TapRow(Page page, Func<object, bool> item) => Run(() =>
        {
            var list = All<ListView>(page).First(l => l.ItemsSource.Cast<object>().Any(item));
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var index = list.ItemsSource.Cast<object>().ToList().FindIndex(i => item(i));
            list.NotifyRowTapped(index, cells[index]);
        });

        /// <summary>Waits for the dialog with that message (or title) and returns it.</summary>
        public Dialog Dialog(string text)
        {
            Dialog dialog = null;
            try
            {
                Until(() => (dialog = Platform.Dialogs.FirstOrDefault(d => d.Message == text || d.Title == text)) != null);
            }
            catch (TimeoutException)
            {
                throw new TimeoutException($"No dialog \"{text}\"; shown: {string.Join(" | ", Platform.Dialogs)}; crashes: {string.Join(" | ", Device.Crashes)}");
            }
            return dialog;
        }

        public void Dispose()
        {
            Device?.Dispose();
            _server.Kill(true);
            _server.WaitForExit();
            Environment.SetEnvironmentVariable("BELDAZO_MEDIA", null);
            Directory.Delete(Folder, true);
        }
    }
}
