/*
 * Checks the Android head on AppHarness's device model: permission requests at start, the location
 * service started and stopped by messages, Firebase token refresh and hub registration, push
 * notifications with their badge count, and the custom renderers. app.Device holds the device's
 * state: permissions, running services, the location and notification managers. The tests treat
 * Device.Dispose followed by Launch or StartProcess as a restart, and StartProcess runs the
 * process without the activity.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Locations;
using Android.Text;
using BeldaZo.DependencyServices;
using BeldaZo.Droid.Notifications;
using BeldaZo.Droid.Renderers;
using BeldaZo.Droid.Services;
using BeldaZo.Entities;
using BeldaZo.Views;
using BeldaZo.Views.Common;
using BeldaZo.Views.Shared;
using Firebase.Iid;
using Firebase.Messaging;
using WindowsAzure.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Permission = Android.Manifest.Permission;

namespace BeldaZo.Tests
{
    public class AndroidTests
    {
        /// <summary>
        /// These are the five permissions the start can ask for. The tests expect any request to
        /// list the ungranted ones in this order.
        /// </summary>
        static readonly string[] All = { Permission.Camera, Permission.AccessFineLocation, Permission.AccessCoarseLocation, Permission.WriteExternalStorage, Permission.ReadExternalStorage };

        [Fact]
        public void StartAsksOnlyThePermissionsNotYetGranted()
        {
            using (var app = new AppHarness())
            {
                // Camera and read-storage are granted at launch, so the single request holds the
                // other three (5 - 2 = 3). After a restart with all five granted, nothing is
                // asked.
                app.Launch(Permission.Camera, Permission.ReadExternalStorage).Shown<HomePage>();
                Assert.Equal(new[] { Permission.AccessFineLocation, Permission.AccessCoarseLocation, Permission.WriteExternalStorage }, app.Device.PermissionRequests.Single());

                app.Device.Dispose();
                app.Launch(All).Shown<HomePage>();
                Assert.Empty(app.Device.PermissionRequests);
            }
        }

        [Fact]
        public void LocationMessagesStartAndStopTheServiceWhoseFixesAreStored()
        {
            using (var app = new AppHarness())
            {
                app.Launch().Shown<HomePage>();
                var fixes = new List<UbicacionEventArgs>();
                // The handler is attached before StartLocation, so the first fix reaches the list.
                // The wait then needs both a running LocationService and AppLocationService
                // holding it.
                app.Run(() =>
                {
                    DependencyService.Get<IUbicacionService>().OnUbicacionChanged += (s, e) => fixes.Add((UbicacionEventArgs)e);
                    MessagingCenter.Send((App)Application.Current, "StartLocation");
                });
                app.Until(() => app.Device.RunningServices.OfType<LocationService>().Any() && AppLocationService.Current.LocationService != null);

                // One GPS fix must raise one event and store both coordinates in Settings.
                app.Device.LocationManager.SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Latitude = 19.4326, Longitude = -99.1332 });
                app.Until(() => fixes.Count == 1);
                Assert.Equal(-99.1332, fixes[0].Longitud);
                Assert.Equal(19.4326, Settings.Latitud);
                Assert.Equal(-99.1332, Settings.Longitud);

                app.Run(() => MessagingCenter.Send((App)Application.Current, "StopLocation"));
                app.Until(() => !app.Device.RunningServices.OfType<LocationService>().Any());
                // After StopLocation the service is gone. A fix at (1, 2) must add no event and
                // leave Latitud at 19.4326, and the empty Run gives the app a turn before the
                // checks.
                app.Device.LocationManager.SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Latitude = 1, Longitude = 2 });
                app.Run(() => { });
                Assert.Single(fixes);
                Assert.Equal(19.4326, Settings.Latitud);
            }
        }

        [Fact]
        public void TokenRefreshRegistersTheDeviceWithTheHubOnce()
        {
            using (var app = new AppHarness())
            {
                app.Launch().Shown<HomePage>();
                // Run returns the token from the refresh. A second refresh must not add a
                // registration, which Single over every hub's registrations with that handle
                // checks, and the only tag must be the DeviceId.
                var token = app.Run(() => FirebaseInstanceId.Instance.SendTokenRefresh());
                app.Run(() => FirebaseInstanceId.Instance.SendTokenRefresh());

                Assert.Equal(token, Settings.RegistrationId);
                var registration = NotificationHub.Hubs.Values.SelectMany(r => r).Single(r => r.PNSHandle == token);
                Assert.Equal(new[] { Settings.DeviceId }, registration.Tags);

                // With the hub out of reach the refresh is logged and the service goes on.
                NotificationHub.Unreachable = true;
                // Unreachable is static, so finally resets it even if the Run throws, leaving
                // later tests a reachable hub.
                try
                {
                    app.Run(() => FirebaseInstanceId.Instance.SendTokenRefresh());
                }
                finally
                {
                    NotificationHub.Unreachable = false;
                }
            }
            using (var app = new AppHarness())
            {
                // A refresh before the activity first runs registers a device id all the same.
                var token = app.StartProcess().Run(() => FirebaseInstanceId.Instance.SendTokenRefresh());
                // This process was started without Launch, yet DeviceId must already be set and be
                // the registration's only tag.
                Assert.NotEmpty(Settings.DeviceId);
                Assert.Equal(new[] { Settings.DeviceId }, NotificationHub.Hubs.Values.SelectMany(r => r).Single(r => r.PNSHandle == token).Tags);
            }
        }

        [Fact]
        public void APushPostsANotificationAndCountsItUntilItIsTapped()
        {
            using (var app = new AppHarness())
            {
                // The count starts at 2 so the push shows as an increment: 3 in Settings and on
                // the badge, with no BadgeService running.
                Settings.Notificaciones = 2;
                app.Launch().Shown<HomePage>();
                app.Run(() => RemoteMessage.Deliver(new Dictionary<string, string>
                {
                    { "title", "Nueva cita" }, { "message", "Ana agendó una visita." }, { "pageToOpen", "Notificaciones" }, { "notificacion", "1" }
                }));

                var notification = app.Device.NotificationManager.Posted.Single();
                Assert.Equal("Nueva cita", notification.ContentTitle);
                // The app created its channel; on one never created nothing is posted.
                app.Run(() => app.Device.NotificationManager.Notify(1, new Android.App.Notification.Builder(app.Device.Activity, "otro").Build()));
                Assert.Single(app.Device.NotificationManager.Posted);
                Assert.Equal(3, Settings.Notificaciones);
                Assert.Equal(3, Plugin.Badge.CrossBadge.Current.Count);
                Assert.DoesNotContain(app.Device.RunningServices, s => s.GetType().Name == "BadgeService");

                // Sending the ContentIntent acts as the tap: count and badge go to 0 and HomePage
                // is on top.
                app.Run(() => notification.ContentIntent.Send());
                Assert.Equal(0, Settings.Notificaciones);
                Assert.Equal(0, Plugin.Badge.CrossBadge.Current.Count);
                Assert.IsType<HomePage>(app.Platform.Top);

                // After a restart a push starts the process with no activity; it is counted too.
                app.Device.Dispose();
                app.StartProcess();
                // The channel that the first run created stays on the device.
                var canal = app.Device.GetString(BeldaZo.Droid.Resource.String.notification_channel_id);
                // The channel is recreated on the new device with the id from the app's resources,
                // so the restarted process has a channel to post on.
                app.Device.NotificationManager.CreateNotificationChannel(new Android.App.NotificationChannel(canal, canal, Android.App.NotificationImportance.Default));
                // This push carries only a title. The count goes from the 0 left by the tap to 1.
                app.Run(() => RemoteMessage.Deliver(new Dictionary<string, string> { { "title", "Nueva cita" } }));
                app.Until(() => Settings.Notificaciones == 1);
                Assert.Equal(1, Plugin.Badge.CrossBadge.Current.Count);
            }
        }

        [Fact]
        public void RenderersGiveTheFontEllipsisAndUnderline()
        {
            using (var app = new AppHarness())
            {
                app.Launch().Shown<HomePage>();
                var multiple = new MultipleLineLabel { Text = "Una descripción larga", MaxLines = 2 };
                var underlined = new Underlined { Text = "Subrayado", IsUnderlined = true };
                var plain = new Underlined { Text = "Sin subrayar" };
                var label = new FontAwesomeIcon { Text = Icon.FACamera };
                var texto = new Label { Text = "Texto" };
                // All custom labels sit on one page pushed modally. Renderers are read only after
                // the icon's renderer exists.
                var page = new ContentPage { Content = new StackLayout { Children = { multiple, underlined, plain, label, texto } } };
                app.Run(() => Application.Current.MainPage.Navigation.PushModalAsync(page));
                app.Until(() => AppPlatform.GetRenderer(label) != null);

                app.Run(() =>
                {
                    var font = (FontAwesomeIconRenderer)AppPlatform.GetRenderer(label);
                    // Renderer checks run inside Run. The icon's typeface must come from the
                    // FontAwesome.ttf asset.
                    Assert.Equal("FontAwesome.ttf", font.Control.Typeface.Asset);
                    // An ordinary label keeps the text font.
                    Assert.IsNotType<FontAwesomeIconRenderer>(AppPlatform.GetRenderer(texto));
                    var lines = ((MultipleLineLabelRenderer)AppPlatform.GetRenderer(multiple)).Control;
                    Assert.Equal(TextUtils.TruncateAt.End, lines.Ellipsize);
                    Assert.Equal(2, lines.MaxLines);
                    // Assert.Equal means UnderlineText is the only paint flag on the underlined
                    // label. The plain label's flags must differ.
                    Assert.Equal(PaintFlags.UnderlineText, ((UnderlinedRenderer)AppPlatform.GetRenderer(underlined)).Control.PaintFlags);
                    Assert.NotEqual(PaintFlags.UnderlineText, ((UnderlinedRenderer)AppPlatform.GetRenderer(plain)).Control.PaintFlags);
                });
                // Once the limit is set, a layout pass asks for no other.
                app.Until(() => !((MultipleLineLabelRenderer)AppPlatform.GetRenderer(multiple)).Control.IsLayoutRequested);
            }
        }
    }
}
