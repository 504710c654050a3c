/*
 * Drives the account screens through AppHarness. Each test sets the stored Settings before Launch,
 * and these settings decide the first page. It then types into entries by index, taps buttons by
 * their text, and checks the page shown, the dialog text and the Settings left behind. Replies to
 * yes-or-no dialogs go into app.Platform.Replies before the tap that asks the question. Mail sent
 * by the server is checked in app.ServerLog through Until.
 */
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
    public class AccountTests
    {
        [Fact]
        public void HomePageLeadsToSignInAndToSignUp()
        {
            using (var app = new AppHarness().Launch())
            {
                app.Tap(app.Shown<HomePage>(), "INICIAR SESIÓN");
                app.Shown<LoginPage>();

                app.Run(() => MessagingCenter.Send(new HomePage(), "SignUp"));
                app.Shown<SignUpPage>();
            }
        }

        [Fact]
        public void SignInWithTheSeedUserReachesRootPage()
        {
            using (var app = new AppHarness())
            {
                // Registrado set before Launch makes LoginPage the first page. Entry 0 takes the
                // user and entry 1 the password.
                Settings.Registrado = true;
                app.Launch();
                var login = app.Shown<LoginPage>();
                app.Type(login, 0, AppHarness.Propietario);
                app.Type(login, 1, "propietario123");
                app.Tap(login, "INGRESAR");

                // A good sign-in with the seed owner sets Confirmado and the user type, and stores
                // the password as typed.
                app.Shown<RootPage>();
                Assert.True(Settings.Confirmado);
                Assert.Equal(TiposUser.Propietario, Settings.TipoUser);
                Assert.Equal("propietario123", Settings.Password);
            }
        }

        [Theory]
        [InlineData("", "agente123", "Debe ingresar su correo.")]
        [InlineData(AppHarness.Agente, " ", "Debe ingresar su contraseña.")]
        [InlineData(AppHarness.Agente, "equivocada", "El usuario o la contraseña son incorrectos.")]
        public void SignInRefusalsShowTheirMessageAndStay(string user, string password, string message)
        {
            using (var app = new AppHarness())
            {
                Settings.Registrado = true;
                app.Launch();
                var login = app.Shown<LoginPage>();
                app.Type(login, 0, user);
                app.Type(login, 1, password);
                app.Tap(login, "INGRESAR");

                Assert.Equal("Error", app.Dialog(message).Title);
                Assert.Same(login, app.Shown<LoginPage>());
                Assert.False(Settings.Confirmado);
            }
        }

        [Fact]
        public void UnreachableServerGivesTheConnectFailureText()
        {
            using (var app = new AppHarness())
            {
                Settings.Registrado = true;
                // TokenUri is moved to a loopback address before Launch, so the sign-in cannot
                // reach the server. The dialog must then give the connection text, not a
                // credentials one.
                Settings.TokenUri = "http://127.0.0.1:9/token";
                app.Launch();
                var login = app.Shown<LoginPage>();
                app.Type(login, 0, AppHarness.Agente);
                app.Type(login, 1, "agente123");
                app.Tap(login, "INGRESAR");

                app.Dialog("No fue posible conectar con el servidor. Verifique su conexión.");
            }
        }

        [Fact]
        public void ThePasswordResetMailsTheTypedAddressAndKeepsThePassword()
        {
            using (var app = new AppHarness())
            {
                // The user is signed in but Confirmado is false, which still opens LoginPage. The
                // typed "nueva456" never becomes the password: the last sign-in works with
                // "agente123".
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                Settings.Confirmado = false;
                app.Launch();
                var login = app.Shown<LoginPage>();
                app.Type(login, 0, "nadie@bridera.example");
                app.Type(login, 1, "nueva456");
                // The "Sí" reply is queued before the tap so it is ready when the question
                // appears. An unknown address then ends in the save-failure text.
                app.Platform.Replies.Enqueue("Sí");
                app.Tap(login, "RESTABLECER CONTRASEÑA");
                Assert.Equal("Info", app.Dialog("¿Desea restablecer su contraseña?").Title);
                app.Dialog("No fue posible guardar la información.");

                app.Type(login, 0, AppHarness.Agente);
                app.Platform.Replies.Enqueue("Sí");
                app.Tap(login, "RESTABLECER CONTRASEÑA");
                app.Dialog("Se envió un correo para recuperar su contraseña.");
                // The mail appears in the server log only for the known address. Null log entries
                // are skipped.
                app.Until(() => app.ServerLog.Any(l => l != null && l.Contains("Mail to " + AppHarness.Agente)));

                app.Type(login, 1, "agente123");
                app.Tap(login, "INGRESAR");
                app.Shown<RootPage>();
            }
        }

        [Fact]
        public void FromSignInToSignUp()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                Settings.Confirmado = false;
                app.Launch();
                var login = app.Shown<LoginPage>();
                // Leaving sign-in for sign-up clears Registrado and sets User to an empty string,
                // not null.
                app.Tap(login, "REGÍSTRATE");
                app.Shown<HomePage>();
                Assert.False(Settings.Registrado);
                Assert.Equal("", Settings.User);
            }
        }

        [Fact]
        public void AfterSignOutRecoverPasswordByMailKeepsTheSessionClosed()
        {
            using (var app = new AppHarness())
            {
                AppHarness.SignedIn(AppHarness.Agente, "agente123");
                app.Launch();
                // Signs out through the "Cerrar sesión" row of the menu, first waiting for a
                // RootPage whose Master is MainMenuPage. The token must then become "".
                app.TapRow(app.Shown<RootPage>(r => r.Master is MainMenuPage).Master, c => ((SampleCategory)c).Name == "Cerrar sesión");
                var login = app.Shown<LoginPage>();
                app.Until(() => Settings.Token == "");
                app.Tap(login, "¿Olvidaste tu contraseña?");
                var recover = app.Shown<RecoverPasswordPage>();

                app.Type(recover, 0, "nadie@bridera.example");
                app.Tap(recover, "Enviar");
                app.Dialog("No existe una cuenta con ese correo.");
                // An unknown address stays on the same RecoverPasswordPage. A known one brings
                // LoginPage back as the top page.
                Assert.Same(recover, app.Shown<RecoverPasswordPage>());

                app.Type(recover, 0, AppHarness.Agente);
                app.Tap(recover, "Enviar");
                app.Dialog("Se envió un correo para recuperar su contraseña.");
                app.Shown<LoginPage>(page => app.Platform.Top == page);
                app.Until(() => app.ServerLog.Any(l => l != null && l.Contains("Mail to " + AppHarness.Agente)));
                // Signed out, no call renews the token.
                Assert.Equal("", Settings.Token);
            }
        }
    }
}
