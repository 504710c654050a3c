/*
 * Checks which page the app opens on, based on the stored Settings: no registration leads to the
 * home page, registered but unconfirmed leads to login, and a confirmed account signs itself in
 * unless the server refuses the stored credentials. Each test sets Settings before Launch and then
 * waits for the expected page with Shown.
 */
using System.Linq;
using BeldaZo.Entities;
using BeldaZo.Views;
using BeldaZo.Views.Navigation;
using Xunit;

namespace BeldaZo.Tests
{
    public class StartTests
    {
        [Fact]
        public void UnregisteredUserStartsOnHomePageWithPlatformAndDeviceIdStored()
        {
            // Launch returns the harness, so it can be chained here.
            using (var app = new AppHarness().Launch())
            {
                var home = app.Shown<HomePage>();
                Assert.Contains("INICIAR SESIÓN", app.Run(() => AppHarness.Texts(home).ToList()));
                Assert.Equal(5, Settings.Platform);
                var deviceId = Settings.DeviceId;
                Assert.False(string.IsNullOrWhiteSpace(deviceId));

                // Disposing the device and launching again must keep the same DeviceId, so the id
                // is stored once rather than made anew on each start.
                app.Device.Dispose();
                app.Launch().Shown<HomePage>();
                Assert.Equal(deviceId, Settings.DeviceId);
            }
        }

        [Fact]
        public void RegisteredButUnconfirmedUserStartsOnLoginPageWithTheUserFilledIn()
        {
            using (var app = new AppHarness())
            {
                Settings.Registrado = true;
                Settings.User = AppHarness.Agente;
                app.Launch();
                var login = app.Shown<LoginPage>();
                Assert.Equal(AppHarness.Agente, app.Run(() => AppHarness.All<Xamarin.Forms.Entry>(login).First().Text));
            }
        }

        [Fact]
        public void ConfirmedUserSignsInByItselfIntoRootPage()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                app.Shown<RootPage>(root => root.Master is MainMenuPage);
                app.Until(() => Settings.Token.Length > 0);
                // The signed-in user's type comes from the sign-in done at startup.
                Assert.Equal(TiposUser.Agente, Settings.TipoUser);
            }
        }

        [Fact]
        public void RootPageSignsOutWhenTheStoredLoginIsRefused()
        {
            using (var app = new AppHarness())
            {
                // A stored password the server refuses sends the user to login and clears
                // Confirmado and User, but Registrado stays true.
                AppHarness.SignedIn(AppHarness.Agente, "caducada");
                app.Launch();
                app.Shown<LoginPage>();
                Assert.False(Settings.Confirmado);
                Assert.True(Settings.Registrado);
                Assert.Equal("", Settings.User);
            }
        }
    }
}
