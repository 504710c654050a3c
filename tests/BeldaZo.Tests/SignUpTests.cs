/*
 * Drives sign-up from the home page through the SignUpPage form, covering the photo picker, the
 * terms page, the field checks and a mail address that is already taken. OpenSignUp launches the
 * app and taps through to the form, and Fill types the seven entries by index and sets the birth
 * date. To get a photo, a test points BELDAZO_MEDIA at a folder holding one file, queues the
 * picker answer in Platform.Replies, and waits until an Image shows a StreamImageSource.
 * Settings.Registrado tells whether a sign-up was accepted.
 */
using System;
using System.IO;
using System.Linq;
using BeldaZo.Entities;
using BeldaZo.Views;
using BeldaZo.Views.Navigation;
using BeldaZo.Views.Shared;
using Xamarin.Forms;
using Xunit;

namespace BeldaZo.Tests
{
    public class SignUpTests
    {
        static SignUpPage OpenSignUp(AppHarness app)
        {
            app.Launch();
            app.Tap(app.Shown<HomePage>(), "REGISTRARSE");
            return app.Shown<SignUpPage>();
        }

        /// <summary>
        /// Entry index 3 takes the mail address, which SignUpRefusesUnacceptedTermsAndATakenMail
        /// later overwrites to test a taken mail.
        /// </summary>
        static void Fill(AppHarness app, SignUpPage page, string nombre)
        {
            var values = new[] { nombre, "Prieto", "Sol", "nuevo@bridera.example", "clave789", "5512345678", "Insurgentes 300" };
            for (var i = 0; i < values.Length; i++)
                app.Type(page, i, values[i]);
            // Single requires the form to hold exactly one DatePicker.
            app.Run(() => AppHarness.All<DatePicker>(page).Single().Date = new DateTime(1990, 2, 3));
        }

        [Fact]
        public void SignUpWithAGalleryPhotoAndTheTermsThenSignIn()
        {
            using (var app = new AppHarness())
            {
                var media = Directory.CreateDirectory(Path.Combine(app.Folder, "media")).FullName;
                File.WriteAllBytes(Path.Combine(media, "foto.png"), new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 });
                // Environment variables are process-wide, so this value stays set after the test
                // ends.
                Environment.SetEnvironmentVariable("BELDAZO_MEDIA", media);
                var page = OpenSignUp(app);

                // Queue the picker answer before tapping, so the option dialog is answered as soon
                // as it opens.
                app.Platform.Replies.Enqueue("Galeria");
                app.Tap(page, Icon.FACamera);
                app.Until(() => app.Run(() => AppHarness.All<Image>(page).Any(i => i.Source is StreamImageSource)));
                Assert.Equal(new[] { "Camara", "Galeria", "Cancelar" }, app.Dialog("¿Como desea continuar?").Buttons);

                Fill(app, page, "Marta");
                app.Tap(page, "Acepto los términos y condiciones");
                app.Tap(app.Shown<TerminosCondicionesPage>(), "Aceptar");
                // Wait until the terms page has been popped and the Terminos check block shows as
                // checked.
                app.Until(() => app.Platform.Top == page && page.FindByName<Views.Common.CustomCheckBlock>("Terminos").Checked);

                app.Tap(page, "REGISTRARSE");
                app.Dialog("Se enviara un email a su direccion de correo para confirmar su registro");
                var login = app.Shown<LoginPage>();
                Assert.True(Settings.Registrado);
                // After a successful sign-up, the login page's first entry is filled with the mail
                // address used to register.
                Assert.Equal("nuevo@bridera.example", app.Run(() => AppHarness.All<Entry>(login).First().Text));

                // On the login page, entry index 1 is the password.
                app.Type(login, 1, "clave789");
                app.Tap(login, "INGRESAR");
                app.Shown<RootPage>();
            }
        }

        /// <summary>
        /// Neither case picks a photo, yet an empty name reports the name error, so the name check
        /// runs before the photo check.
        /// </summary>
        [Theory]
        [InlineData("", "El nombre es obligatorio.")]
        [InlineData("Marta", "El campo Tomar Foto no puede quedar vacio")]
        public void SignUpChecksRefuse(string nombre, string message)
        {
            using (var app = new AppHarness())
            {
                var page = OpenSignUp(app);
                Fill(app, page, nombre);
                app.Tap(page, "REGISTRARSE");
                app.Dialog(message);
                Assert.Same(page, app.Shown<SignUpPage>());
                Assert.False(Settings.Registrado);
            }
        }

        [Fact]
        public void SignUpRefusesUnacceptedTermsAndATakenMail()
        {
            using (var app = new AppHarness())
            {
                var media = Directory.CreateDirectory(Path.Combine(app.Folder, "media")).FullName;
                File.WriteAllBytes(Path.Combine(media, "foto.jpg"), new byte[] { 0xFF, 0xD8, 0xFF });
                Environment.SetEnvironmentVariable("BELDAZO_MEDIA", media);
                var page = OpenSignUp(app);
                app.Platform.Replies.Enqueue("Camara");
                app.Tap(page, Icon.FACamera);
                app.Until(() => app.Run(() => AppHarness.All<Image>(page).Any(i => i.Source is StreamImageSource)));
                Fill(app, page, "Marta");

                app.Tap(page, "Acepto los términos y condiciones");
                // Cancelling the terms page returns to the form and leaves the terms unaccepted.
                app.Tap(app.Shown<TerminosCondicionesPage>(), "Cancelar");
                app.Until(() => app.Platform.Top == page);
                app.Tap(page, "REGISTRARSE");
                app.Dialog("Debe aceptar los términos y condiciones.");

                // Check the block directly, so the next attempt gets past the terms check and
                // reaches the mail check.
                app.Run(() => page.FindByName<Views.Common.CustomCheckBlock>("Terminos").Checked = true);
                // Put the existing agent's address into the mail entry (index 3), which the server
                // refuses as already taken.
                app.Type(page, 3, AppHarness.Agente);
                app.Tap(page, "REGISTRARSE");
                app.Dialog("Ya existe una cuenta con ese correo.");
                Assert.False(Settings.Registrado);
            }
        }
    }
}
