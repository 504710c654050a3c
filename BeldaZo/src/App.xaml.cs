/*
 * Picks the app's root page from the stored registration and confirmation settings, and swaps it
 * as the user moves between home, login, sign-up and the main shell. The home page asks for login
 * or sign-up through MessagingCenter messages; the login, sign-up and root pages report back
 * through events whose handlers unhook themselves and call SetMainPage to re-read the settings.
 * The StartLocation and StopLocation messages attach or detach a location handler and start or
 * stop the platform location service.
 */
using System;
using System.Diagnostics;
using BeldaZo.DependencyServices;
using BeldaZo.Resources;
using BeldaZo.Views;
using BeldaZo.Views.Navigation;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Multilingual;
using Xamarin.Forms;

namespace BeldaZo
{
    public partial class App : Application
    {
	    public static MasterDetailPage MasterDetailPage;

	    /// <summary>
	    /// Resolved once in the constructor from DependencyService, before the location messages
	    /// are subscribed, so their handlers can rely on it.
	    /// </summary>
	    IUbicacionService ubicacionService;



	    public App()
        {
            InitializeComponent();

            // Set before SetMainPage so that the first page shown already uses the device culture
            // for its resource strings.
            AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;

            SetMainPage();


			// Subscribe to login message
			MessagingCenter.Subscribe<HomePage>(this, "Login", sender =>
			{
				// The page swap is queued on the main thread whatever thread the message arrives
				// on.
				Device.BeginInvokeOnMainThread(() =>
				{
					var page = new LoginPage();
					// Register an event handler for page's LoginConfirmado event
					page.LoginConfirmado += LoginOnLoginConfirmado;
					MainPage = page;
				});
			});

			// Subscribe to SignUp message
			MessagingCenter.Subscribe<HomePage>(this, "SignUp", sender =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					var page = new SignUpPage();
					// Register an event handler for page's RegistroCompletado event
					page.RegistroCompletado += SignUpOnRegistroCompletado;
					MainPage = page;
				});
			});

			ubicacionService = DependencyService.Get<IUbicacionService>();

			MessagingCenter.Subscribe<App>(Application.Current as App, "StartLocation", sender =>
            {
                // The handler is attached here and removed on StopLocation, pairing each start of
                // the service with a stop.
                ubicacionService.OnUbicacionChanged += UbicacionService_OnUbicacionChanged;
                ubicacionService.Iniciar();
			});

			MessagingCenter.Subscribe<App>(Application.Current as App, "StopLocation", sender =>
			{
				ubicacionService.OnUbicacionChanged -= UbicacionService_OnUbicacionChanged;
				ubicacionService.Detener();
			});

		}

		private void UbicacionService_OnUbicacionChanged(object sender, EventArgs e)
		{

		}

		private void SignUpOnRegistroCompletado(object sender, EventArgs eventArgs)
		{
			// Unsubscribe from RegistroCompletado event
			((SignUpPage)sender).RegistroCompletado -= SignUpOnRegistroCompletado;
			// SetMainPage re-reads the settings, so after sign-up the user lands on LoginPage or
			// RootPage depending on Confirmado.
			SetMainPage();
		}

		private void SetMainPage()
		{
			// Not registered gives HomePage; registered but not confirmed gives LoginPage;
			// registered and confirmed gives RootPage.
			if (!Entities.Settings.Registrado)
			{
				var page = new HomePage();
				MainPage = page;
			}
			else
			{
			    if (Entities.Settings.Confirmado)
			    {
					var page = new RootPage();
					// Register an event handler for page CerrarSesion event
					page.CerrarSesion += RootPageOnCerrarSesion;
					MainPage = page;
				}
			    else
			    {
					var page = new LoginPage();
					// Register an event handler for page's LoginConfirmado event
					page.LoginConfirmado += LoginOnLoginConfirmado;
					MainPage = page;
				}
		    }

			// Applied after every branch, so each root page gets white bar text.
			MainPage.SetValue(NavigationPage.BarTextColorProperty, Color.White);
		}

		private void RootPageOnCerrarSesion(object sender, EventArgs eventArgs)
		{
			// Unsubscribe from CerrarSesion event
			((RootPage)sender).CerrarSesion -= RootPageOnCerrarSesion;
			SetMainPage();
		}

		private void LoginOnLoginConfirmado(object sender, EventArgs eventArgs)
		{
			// Unsubscribe from LoginConfirmado event
			((LoginPage)sender).LoginConfirmado -= LoginOnLoginConfirmado;
			SetMainPage();
		}

		static Stopwatch stopWatch = new Stopwatch();

		protected override void OnStart()
        {
			AppCenter.Start("android={Your Android App secret here};" + "uwp={Your UWP App secret here};"+ "ios={Your iOS App secret here}",
				typeof(Analytics), typeof(Crashes));

			// The guard keeps a second OnStart from restarting a running stopwatch; OnSleep stops
			// it and sets it to zero, and OnResume starts it again from zero.
			if (!stopWatch.IsRunning)
			{
				stopWatch.Start();
			}
		}
		protected override void OnSleep()
		{
			stopWatch.Reset();
		}
		protected override void OnResume()
		{
			stopWatch.Start();
		}
	}
}
