/*
 * Exercises the signed-in shell: the root page's menu and tabs, signing out from the menu and from
 * the profile tab, and renewing an expired token. Each test opens its own AppHarness in a using
 * block, stores a signed-in account with SignedIn, then calls Launch before waiting for pages with
 * Shown. Page properties are read inside app.Run, while the static Settings values are read
 * directly. Tests that need the session token wait for it with Until, because the root page can
 * appear before sign-in has stored a token.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using BeldaZo.Entities;
using BeldaZo.ViewModel;
using BeldaZo.Views;
using BeldaZo.Views.Common;
using BeldaZo.Views.Navigation;
using Xamarin.Forms;
using Xunit;

namespace BeldaZo.Tests
{
    public class ShellTests
    {
        [Fact]
        public void RootPageHoldsTheMenuAndTheThreeTabsAndHomeOpensTheMenu()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                // The predicate keeps waiting until the root page's Master is the menu page, not
                // just until some RootPage is shown.
                var root = app.Shown<RootPage>(r => r.Master is MainMenuPage);
                var menu = (MainMenuPage)root.Master;
                // Single requires the menu to hold exactly one ListView, and the cast requires
                // every row to be a SampleCategory.
                var entries = app.Run(() => AppHarness.All<ListView>(menu).Single().ItemsSource.Cast<SampleCategory>().Select(c => c.Name).ToList());
                Assert.Equal(new[] { "Citas", "Información personal", "Notificaciones", "Términos y condiciones", "Acerca de", "Cambiar contraseña", "Cerrar sesión" }, entries);
                var tabs = app.Shown<TabPage>();
                Assert.Equal(new[] { typeof(VentaPage), typeof(RentaPage), typeof(PrincipalPefilPage) }, app.Run(() => tabs.Children.Select(c => c.GetType()).ToList()));
                Assert.Equal(new[] { "Venta", "Renta", "Perfil" }, app.Run(() => tabs.Children.Select(c => c.Title).ToList()));

                Assert.False(app.Run(() => root.IsPresented));
                // A new HomeLabelNavigation that belongs to no page is tapped here, and the test
                // expects its bars icon to open the root page's menu.
                app.Tap(new HomeLabelNavigation(), Views.Shared.Icon.FABars);
                Assert.True(app.Run(() => root.IsPresented));
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task SignOutFromTheMenuBackToLoginWithTheUserFilledIn()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                var root = app.Shown<RootPage>(r => r.Master is MainMenuPage);
                // Wait for sign-in to finish, so the token captured next is the one the server
                // issued.
                app.Until(() => Settings.Token.Length > 0);
                var token = Settings.Token;
                app.TapRow(root.Master, c => ((SampleCategory)c).Name == "Cerrar sesión");

                // No reply is queued, so the confirmation goes through; the asserts that follow
                // depend on that.
                Assert.Equal(new[] { "Sí", "No" }, app.Dialog("¿Desea cerrar la sesión?").Buttons);
                var login = app.Shown<LoginPage>();
                Assert.Equal(AppHarness.Agente, app.Run(() => AppHarness.All<Entry>(login).First().Text));
                // Signing out empties the stored token and clears Confirmado, but the login page
                // still shows the user name.
                Assert.Equal("", Settings.Token);
                Assert.False(Settings.Confirmado);
                // The server was told: the old token no longer opens a session.
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync(app.Address + "Api/CitassApi")).StatusCode);
            }
        }

        [Fact]
        public void AnExpiredTokenIsRenewedOnceBeforeTheCall()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                var root = app.Shown<RootPage>(r => r.Master is MainMenuPage);
                app.Until(() => Settings.Token.Length > 0);
                // Any value the server never issued will do, as long as the expiry moves into the
                // past and forces a renewal before the next call.
                Settings.Token = "caducado";
                Settings.FechaExpiracionToken = DateTime.Now.AddMinutes(-1);

                app.TapRow(root.Master, c => ((SampleCategory)c).Name == "Citas");
                var citas = app.Shown<CitasPage>();
                app.Until(() => AppHarness.Texts(citas).Contains("Casa Lomas"));
                Assert.NotEqual("caducado", Settings.Token);
                // Renewal must store a new expiry more than an hour ahead, and no dialog may be
                // shown to the user.
                Assert.True(Settings.FechaExpiracionToken > DateTime.Now.AddHours(1));
                Assert.Empty(app.Platform.Dialogs);
            }
        }

        [Fact]
        public void SignOutFromTheProfileTab()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Propietario, "propietario123");
                app.Launch();
                var tabs = app.Shown<TabPage>();
                // Index 2 is the Perfil tab, following the tab order checked in the first test.
                app.Run(() => tabs.CurrentPage = tabs.Children[2]);
                var perfil = app.Shown<PrincipalPefilPage>();
                Assert.Equal(AppHarness.Propietario, app.Run(() => perfil.FindByName<Label>("LblUser").Text));

                // Answer No to the next dialog, so the first sign-out attempt is declined.
                app.Platform.Replies.Enqueue(false);
                app.TapRow(perfil, c => ((SampleCategory)c).Name == "Cerrar sesión");
                app.Dialog("¿Desea cerrar la sesión?");
                // After a decline, the same profile page instance is still shown.
                Assert.Same(perfil, app.Shown<PrincipalPefilPage>());

                // The reply queue is now empty, so this second attempt is accepted.
                app.TapRow(perfil, c => ((SampleCategory)c).Name == "Cerrar sesión");
                app.Shown<LoginPage>();
                Assert.False(Settings.Confirmado);
            }
        }
    }
}
