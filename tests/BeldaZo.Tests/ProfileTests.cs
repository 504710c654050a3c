/*
 * Runs profile and menu flows end to end against the seeded API server, signed in as the agent or
 * the owner. ProfileTab selects the third tab, and Open taps a menu row by its category name and
 * waits for the target page. This lets the same pages be reached from the side menu or the profile
 * tab. Forms are driven by entry index and button text, and each step waits for a dialog or for
 * RootPage to be on top again. Several tests end by checking that the device recorded no crashes.
 */
using System;
using System.IO;
using System.Linq;
using BeldaZo.Entities;
using BeldaZo.ViewModel;
using BeldaZo.Views;
using BeldaZo.Views.Common;
using BeldaZo.Views.Navigation;
using Xamarin.Forms;
using Xunit;

namespace BeldaZo.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// The profile page is the third child of the tab page.
        /// </summary>
        static PrincipalPefilPage ProfileTab(AppHarness app)
        {
            var tabs = app.Shown<TabPage>();
            app.Run(() => tabs.CurrentPage = tabs.Children[2]);
            return app.Shown<PrincipalPefilPage>();
        }

        static T Open<T>(AppHarness app, Page menu, string entry) where T : Page
        {
            // Menu rows are bound to SampleCategory items and matched by Name.
            app.TapRow(menu, c => ((SampleCategory)c).Name == entry);
            return app.Shown<T>();
        }

        [Fact]
        public void AppointmentsUseTheTemplateOfTheUserTypeAndATapDials()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                // For the agent, Citas is reached from the side menu once the root's Master has
                // become MainMenuPage.
                var citas = Open<CitasPage>(app, app.Shown<RootPage>(r => r.Master is MainMenuPage).Master, "Citas");
                app.Until(() => AppHarness.Texts(citas).Contains("Casa Lomas"));
                // The agent's template shows the visitor's phone.
                Assert.Contains("5599998888", app.Run(() => AppHarness.Texts(citas).ToList()));
                // Taps the first row; the dial shows up as a tel: URI the device recorded as
                // opened.
                app.TapRow(citas, c => true);
                app.Until(() => app.Device.OpenedUris.Contains(new Uri("tel:5599998888")));
            }
            // A second harness, with its own server and settings folder, covers the owner.
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Propietario, "propietario123");
                app.Launch();
                // The owner reaches Citas through the profile tab, and the owner's template shows
                // the visitor's name but not the phone.
                var citas = Open<CitasPage>(app, ProfileTab(app), "Citas");
                app.Until(() => AppHarness.Texts(citas).Contains("Loft Condesa"));
                var texts = app.Run(() => AppHarness.Texts(citas).ToList());
                Assert.Contains("Laura Méndez", texts);
                Assert.DoesNotContain("5577776666", texts);
            }
        }

        [Fact]
        public void ProfileLoadsTakesAGalleryPhotoChecksAndSaves()
        {
            using (var app = new AppHarness())
            {
                var media = Directory.CreateDirectory(Path.Combine(app.Folder, "media")).FullName;
                File.WriteAllBytes(Path.Combine(media, "yo.png"), new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 9 });
                // The variable is set before Launch so the gallery reads from this folder; Dispose
                // clears it again so it does not carry over to other tests.
                Environment.SetEnvironmentVariable("BELDAZO_MEDIA", media);
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                var tab = ProfileTab(app);
                var perfil = Open<PerfilPage>(app, tab, "Información personal");
                // The seeded first name in the first entry marks the profile as loaded.
                app.Until(() => AppHarness.All<Entry>(perfil).First().Text == "Laura");

                // Queues "Galería" as the reply to the next choice the app asks for, so tapping
                // the avatar picks from the gallery.
                app.Platform.Replies.Enqueue("Galería");
                // The avatar has no text to tap by, so its first tap recognizer is fired directly.
                app.Run(() => ((TapGestureRecognizer)perfil.FindByName<StackLayout>("avatar").GestureRecognizers[0]).SendTapped(perfil.FindByName<StackLayout>("avatar")));
                app.Until(() => ((PerfilViewModel)perfil.BindingContext).Image != null);

                // Entries 0, 1 and 5 are blanked one at a time with a space, so a whitespace-only
                // value must count as empty. Each value is restored before the next round, so
                // every dialog comes from its own field.
                foreach (var (entry, message) in new[] { (0, "El nombre es obligatorio."), (1, "El apellido es obligatorio."), (5, "Debe agregar una dirección.") })
                {
                    var old = app.Run(() => AppHarness.All<Entry>(perfil).ElementAt(entry).Text);
                    app.Type(perfil, entry, " ");
                    app.Tap(perfil, "GUARDAR CAMBIOS");
                    app.Dialog(message);
                    app.Type(perfil, entry, old);
                }
                // Today's date is rejected; the birth date must be strictly earlier.
                app.Run(() => AppHarness.All<DatePicker>(perfil).Single().Date = DateTime.Now.Date);
                app.Tap(perfil, "GUARDAR CAMBIOS");
                app.Dialog("La fecha de nacimiento no puede ser igual o mayor a la fecha actual.");

                // A valid date and a changed first name give a save that must succeed.
                app.Run(() => AppHarness.All<DatePicker>(perfil).Single().Date = new DateTime(1989, 5, 6));
                app.Type(perfil, 0, "Lorena");
                app.Tap(perfil, "GUARDAR CAMBIOS");
                app.Dialog("La información se guardó correctamente.");

                // Closing and reopening the page reloads it from the server, so the new name shows
                // that the save was stored.
                app.Run(() => perfil.Navigation.PopModalAsync());
                var again = Open<PerfilPage>(app, tab, "Información personal");
                app.Until(() => AppHarness.All<Entry>(again).First().Text == "Lorena");
                var user = app.Run(() => ((PerfilViewModel)again.BindingContext).User);
                Assert.Equal(new DateTime(1989, 5, 6), user.FechaNacimiento);
                // The gallery photo was uploaded and is served by the API server under Fotos/1.
                Assert.StartsWith(app.Address + "Fotos/1", user.FotoUri);
            }
        }

        [Fact]
        public void NotificationsLoadClearTheBadgeAndOpenOne()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                // Three unread notifications in settings and on the badge, which opening the list
                // must reset to zero.
                Settings.Notificaciones = 3;
                Plugin.Badge.CrossBadge.Current.SetBadge(3);
                app.Launch();
                var sent = false;
                var root = app.Shown<RootPage>(r => r.Master is MainMenuPage);
                // Subscribes before opening the list, so the Notificaciones message the App sends
                // while it loads is seen.
                app.Run(() => MessagingCenter.Subscribe<App>(this, "Notificaciones", a => sent = true));
                var lista = Open<NotificacionesPage>(app, root.Master, "Notificaciones");
                app.Until(() => AppHarness.Texts(lista).Contains("Open house") && sent);
                // Only the event template (a positive Id) shows the description.
                Assert.Contains("Evento en Casa Lomas el sábado.", app.Run(() => AppHarness.Texts(lista).ToList()));
                Assert.DoesNotContain("Ana López agendó una visita a Casa Lomas.", app.Run(() => AppHarness.Texts(lista).ToList()));
                Assert.Equal(0, Settings.Notificaciones);
                Assert.Equal(0, Plugin.Badge.CrossBadge.Current.Count);
                // Newest first; one without a date shows without it.
                Assert.Equal(new[] { "Open house", "Nueva cita", "Aviso" }, app.Run(() => AppHarness.All<ListView>(lista).Single().ItemsSource.Cast<Notificaciones>().Select(n => n.Titulo).ToList()));
                Assert.Contains("05/12/2026 12:00", app.Run(() => AppHarness.Texts(lista).ToList()));

                // Opening "Nueva cita" shows the description its list row left out.
                app.TapRow(lista, n => ((Notificaciones)n).IdNotificaciones == 1);
                var una = app.Shown<NotificacionPage>(p => AppHarness.Texts(p).Contains("Nueva cita"));
                Assert.Contains("Ana López agendó una visita a Casa Lomas.", app.Run(() => AppHarness.Texts(una).ToList()));
                app.Run(() => una.Navigation.PopModalAsync());
                app.Shown<NotificacionesPage>(p => AppHarness.Texts(p).Contains("Aviso"));
                // The dateless notification also opens on its own page.
                app.TapRow(lista, n => ((Notificaciones)n).IdNotificaciones == 4);
                app.Shown<NotificacionPage>(p => AppHarness.Texts(p).Contains("Aviso sin fecha."));
                Assert.Empty(app.Device.Crashes);
            }
        }

        [Fact]
        public void NotificationsWithTheServerUnreachableShowTheConnectionError()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                app.Shown<VentaPage>(p => AppHarness.Texts(p).Contains("Casa Lomas"));
                // Once the listings have loaded, the API address moves to loopback port 9, where
                // the connection is expected to fail, so only the notifications request breaks.
                Settings.ApiUri = "http://127.0.0.1:9/Api/";
                Open<NotificacionesPage>(app, app.Shown<RootPage>(r => r.Master is MainMenuPage).Master, "Notificaciones");
                app.Dialog("No fue posible conectar con el servidor. Verifique su conexión.");
                Assert.Empty(app.Device.Crashes);
            }
        }

        [Fact]
        public void TermsAboutAndChangePasswordFromBothMenus()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Propietario, "propietario123");
                app.Launch();
                var menu = app.Shown<RootPage>(r => r.Master is MainMenuPage).Master;

                var terminos = Open<TerminosCondicionesPage>(app, menu, "Términos y condiciones");
                // Accepting must close the terms page and set Aceptado.
                app.Tap(terminos, "Aceptar");
                app.Until(() => app.Platform.Top is RootPage);
                Assert.True(terminos.Aceptado);

                var about = Open<AboutPage>(app, menu, "Acerca de");
                Assert.Contains("v1.0.0.0", app.Run(() => AppHarness.Texts(about).ToList()));
                app.Tap(about, Views.Shared.Icon.FAChevronLeft);

                var cambio = Open<ChangePasswordPage>(app, menu, "Cambiar contraseña");
                // Validation runs in order: empty password, empty confirmation, mismatch, then
                // success. Each step fixes only the field that failed.
                app.Tap(cambio, "GUARDAR");
                app.Dialog("Debe ingresar la contraseña.");
                app.Type(cambio, 0, "4321");
                app.Tap(cambio, "GUARDAR");
                app.Dialog("Debe ingresar la confirmación de la contraseña.");
                app.Type(cambio, 1, "1234");
                app.Tap(cambio, "GUARDAR");
                app.Dialog("Las contraseñas no coinciden.");
                app.Type(cambio, 1, "4321");
                app.Tap(cambio, "GUARDAR");
                app.Dialog("La contraseña se actualizó correctamente");
                app.Until(() => app.Platform.Top is RootPage);
                // A successful change also stores the new password in settings.
                Assert.Equal("4321", Settings.Password);

                // The profile tab opens the same pages, and their buttons close them.
                var tab = ProfileTab(app);
                // From the profile tab, both buttons of the terms page must return to the root.
                foreach (var boton in new[] { "Aceptar", "Cancelar" })
                {
                    app.Tap(Open<TerminosCondicionesPage>(app, tab, "Términos y condiciones"), boton);
                    app.Until(() => app.Platform.Top is RootPage);
                }
                app.Tap(Open<ChangePasswordPage>(app, tab, "Cambiar contraseña"), "CANCELAR");
                app.Until(() => app.Platform.Top is RootPage);
                cambio = Open<ChangePasswordPage>(app, tab, "Cambiar contraseña");
                app.Type(cambio, 0, "5678");
                app.Type(cambio, 1, "5678");
                app.Tap(cambio, "GUARDAR");
                // Waits for both the root page and the stored password, since the pop and the save
                // may finish in either order.
                app.Until(() => app.Platform.Top is RootPage && Settings.Password == "5678");
                Assert.Empty(app.Device.Crashes);

                // The next start signs in with the new password and stays signed in.
                app.Device.Dispose();
                // Only the device was disposed, so the server and settings remain. With the token
                // cleared, the relaunch must sign in with the stored password 5678 to obtain a new
                // token.
                Settings.Token = "";
                app.Launch().Shown<RootPage>();
                app.Until(() => Settings.Token.Length > 0);
                Assert.True(Settings.Confirmado);
            }
        }
    }
}
