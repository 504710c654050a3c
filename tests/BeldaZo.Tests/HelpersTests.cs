/*
 * Checks small helpers and controls on their own. It covers distances in three units, the static
 * map URL under a comma-decimal culture, the event raised for faulted fire-and-forget tasks, an
 * entry length behavior and labels chosen by culture or status id. Tests that switch the current
 * culture or subscribe to the static event restore them afterward. The two control tests need a
 * running Xamarin.Forms application and its resources, so they launch MainActivity through
 * AppHarness and touch the views only inside Run.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using BeldaZo.Behaviors;
using BeldaZo.Entities;
using BeldaZo.Helpers;
using BeldaZo.Views;
using BeldaZo.Views.Common;
using BeldaZo.Views.Shared;
using InTheHand.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xunit;

namespace BeldaZo.Tests
{
    public class HelpersTests
    {
        [Theory]
        [InlineData('K', 106.6)]
        [InlineData('N', 57.5)]
        [InlineData('M', 66.2)]
        public void DistanceBetweenTwoCitiesInEachUnit(char unit, double expected)
        {
            // Assert.Equal's precision argument rounds both values to one decimal. The three
            // expected values keep the ratios 106.6/66.2 ≈ 1.61 and 106.6/57.5 ≈ 1.85, as between
            // kilometres, statute miles and nautical miles.
            Assert.Equal(expected, new PositionHelper().Distance(19.4326, -99.1332, 19.0414, -98.2063, unit), 1);
            // Identical points must give exactly zero in every unit, with no rounding tolerance.
            Assert.Equal(0, new PositionHelper().Distance(19.4326, -99.1332, 19.4326, -99.1332, unit));
        }

        [Fact]
        public void MapImageUriCentersAndMarksTheCoordinates()
        {
            var culture = CultureInfo.CurrentCulture;
            // A culture that writes decimals with a comma.
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            var uri = new MapImage(19.4326, -99.1332).GetUri();
            CultureInfo.CurrentCulture = culture;
            // The coordinates keep dots even though es-ES writes decimals with a comma, so GetUri
            // must format them independently of the current culture.
            Assert.Equal("https://maps.googleapis.com/maps/api/staticmap?center=19.4326,-99.1332&zoom=15&size=600x200&maptype=roadmap&markers=19.4326,-99.1332&language=es&region=MX", uri);
        }

        [Fact]
        public void ForgetReportsOnlyFaultedTasks()
        {
            var faults = 0;
            Task faulted = null;
            // Counts every raised event and keeps the task passed by the last one.
            EventHandler<ForgottenExceptionEventArgs> handler = (s, e) => { faults++; faulted = e.FaultedTask; };
            Helpers.TaskExtensions.ForgottenExceptionOccurred += handler;
            try
            {
                var failing = Task.FromException(new InvalidOperationException("perdida"));
                // One faulted and one completed task are forgotten; only the faulted one may be
                // reported.
                failing.Forget();
                Task.CompletedTask.Forget();
                // The report can arrive on another thread, so the test spins up to five seconds
                // for the first one. It then sleeps briefly so that a second report would be
                // counted.
                SpinWait.SpinUntil(() => faults > 0, 5000);
                Thread.Sleep(100);
                Assert.Equal(1, faults);
                Assert.Same(failing, faulted);
            }
            finally
            {
                // The event is static, so the handler is removed in finally to keep it from
                // outliving the test.
                Helpers.TaskExtensions.ForgottenExceptionOccurred -= handler;
            }
        }

        [Fact]
        public void EntryLengthValidatorTrimsToMaxLengthWhileAttached()
        {
            var behavior = new EntryLengthValidatorBehavior { MaxLength = 3 };
            var entry = new Entry();
            // Once attached, the behavior trims later Text changes: "abcdef" with MaxLength 3
            // becomes "abc".
            entry.Behaviors.Add(behavior);
            entry.Text = "abcdef";
            Assert.Equal("abc", entry.Text);
            // After removal the same text stays whole, so removing the behavior must detach its
            // handler.
            entry.Behaviors.Remove(behavior);
            entry.Text = "abcdef";
            Assert.Equal("abcdef", entry.Text);
        }

        [Fact]
        public void RegistroEstadoFollowsTheLanguage()
        {
            // Reading Estado returns the Spanish or English value according to CurrentUICulture.
            var registro = new Registro { Estado = "Activo", EstadoEn = "Active" };
            var culture = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo("es-MX");
            Assert.Equal("Activo", registro.Estado);
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Assert.Equal("Active", registro.Estado);
            CultureInfo.CurrentUICulture = culture;
        }

        /// <summary>
        /// Ids 27 to 31 give the sale sequence and 32 to 36 the rent one. Pendiente, Apartado and
        /// Cancelado are shared between them, and any other id, such as 0, gives an empty string.
        /// Inmuebles and DetallesPage must map ids the same way.
        /// </summary>
        [Theory]
        [InlineData(27, "Pendiente")]
        [InlineData(28, "En Venta")]
        [InlineData(29, "Apartado")]
        [InlineData(30, "Vendido")]
        [InlineData(31, "Cancelado")]
        [InlineData(32, "Pendiente")]
        [InlineData(33, "En Renta")]
        [InlineData(34, "Apartado")]
        [InlineData(35, "Rentado")]
        [InlineData(36, "Cancelado")]
        [InlineData(0, "")]
        public void EstadoLabelsOfListingsAndDetails(int idEstatus, string estado)
        {
            Assert.Equal(estado, new Inmuebles { IdEstatus = idEstatus }.Estado);
            Assert.Equal(estado, new DetallesPage { IdEstatus = idEstatus }.Estado);
        }

        [Fact]
        public void CustomCheckBlockShowsItsState()
        {
            // The control reads Application.Current.Resources, so it is built inside a launched
            // app and only within Run.
            using (var app = new AppHarness().Launch())
            {
                app.Shown<HomePage>();
                app.Run(() =>
                {
                    var check = new CustomCheckBlock();
                    var icono = check.FindByName<Label>("Icono");
                    Assert.Equal(Icon.FACheck, icono.Text);
                    // Setting the bindable property directly and through the Checked wrapper must
                    // both switch the icon and its background.
                    check.SetValue(CustomCheckBlock.CheckedProperty, true);
                    Assert.Equal(Icon.FACheckCircle, icono.Text);
                    Assert.Equal((Color)Application.Current.Resources["TranslucidBlack"], icono.BackgroundColor);
                    check.Checked = false;
                    Assert.Equal(Icon.FACheck, icono.Text);
                    Assert.Equal(Color.Transparent, icono.BackgroundColor);
                });
            }
        }

        [Fact]
        public void ViajePageSetsTheMapCameraAndStyleAndVideoPageItsSource()
        {
            using (var app = new AppHarness().Launch())
            {
                app.Shown<HomePage>();
                // Pages are constructed and pushed inside Run so they are created on the app's
                // thread.
                var viaje = app.Run(() => new ViajePage(1));
                app.Run(() => Application.Current.MainPage.Navigation.PushModalAsync(viaje));
                app.Shown<ViajePage>();
                app.Run(() =>
                {
                    var map = viaje.FindByName<Map>("map");
                    Assert.Equal(19.432601, map.InitialCameraUpdate.Position.Latitude);
                    Assert.Equal(-99.133342, map.InitialCameraUpdate.Position.Longitude);
                    Assert.Equal(15, map.InitialCameraUpdate.Zoom);
                    Assert.False(map.UiSettings.ZoomControlsEnabled || map.UiSettings.CompassEnabled || map.UiSettings.MapToolbarEnabled);
                    // DeepEquals compares the parsed JSON structurally, so formatting differences
                    // don't matter; the style array has 14 entries.
                    var style = JArray.Parse(map.MapStyle.JsonStyle);
                    Assert.True(JToken.DeepEquals(JArray.Parse(GooglePoints.MapStyle()), style));
                    Assert.Equal(14, style.Count);
                });

                var video = app.Run(() => new VideoPage("https://files.example/videos/recorrido.mp4"));
                app.Run(() => Application.Current.MainPage.Navigation.PushModalAsync(video));
                app.Shown<VideoPage>();
                // The string given to VideoPage must reach the MediaElement as the equal absolute
                // Uri.
                Assert.Equal(new Uri("https://files.example/videos/recorrido.mp4"), app.Run(() => video.FindByName<MediaElement>("Media").Source));
            }
        }
    }
}
