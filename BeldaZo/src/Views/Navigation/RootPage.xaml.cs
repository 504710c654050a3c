/*
 * Builds the app's master-detail shell. A placeholder page with an activity indicator is shown
 * first. It is then replaced with the main menu and the tab page, and the stored credentials are
 * authenticated again. Authentication failure clears the stored session settings and raises
 * CerrarSesion. Close-session requests from the menu and tab pages are re-raised through the same
 * event, and a "Home" message opens the master pane.
 */
using System;
using BeldaZo.Entities;
using BeldaZo.Helpers;
using BeldaZo.Models;
using BeldaZo.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Navigation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RootPage : MasterDetailPage
	{
		public event EventHandler CerrarSesion;

		public RootPage() : this(false)
		{
		}

		public RootPage(bool sayWelcome)
		{

			InitializeComponent();

			// The same placeholder instance serves as Master and, wrapped, as Detail until
			// InitializeMasterDetail replaces both.
			var page = new ContentPage()
			{
				BackgroundColor = Color.White,
				Title = "Bridera Home",
				Content = new CustomActivityIndicator()
				{
					IsVisible = true,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				}
			};
			NavigationPage.SetHasNavigationBar(page, false);
			Master = page;

			Detail = NavigationPageHelper.Create(page);

			// Any HomeLabelNavigation publishing "Home" opens the master pane.
			MessagingCenter.Subscribe<HomeLabelNavigation>(this, "Home", (navigation) =>
			{
				IsPresented = true;
			});

			// Not awaited, so the constructor returns before authentication completes.
			AutenticarUsuario();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
		}

		private async void AutenticarUsuario()
		{
			// Menu and tabs are installed before the login call, so they appear even when
			// authentication then fails.
			await NavigationService.BeginInvokeOnMainThreadAsync(InitializeMasterDetail);

			LoginModel login = new LoginModel();

			var result = await login.AutenticarUsuarioAsync(Settings.User, Settings.Password);

            // On error, the credentials and token are cleared before listeners are notified.
            if (result.Error == true)
            {
				await login.LogOutAsync();
				Settings.User = string.Empty;
				Settings.Password = string.Empty;
				Settings.Token = string.Empty;
				Settings.Confirmado = false;
				Settings.Registrado = true;
				OnCerrarSesion();
			}
		}

		async void LaunchSampleInDetail(Page page, bool animated)
		{
			Detail = NavigationPageHelper.Create(page);
		}

		async void InitializeMasterDetail()
		{
			// Passing LaunchSampleInDetail makes menu navigation replace Detail with a freshly
			// wrapped page.
			var master = new MainMenuPage(new NavigationService(Navigation, LaunchSampleInDetail));
			master.CerrarSesion += MasterOnCerrarSesion;
			Master = master;

			var detail = new TabPage();
			detail.CerrarSesion += DetailOnCerrarSesion;
			Detail = NavigationPageHelper.Create(detail);
		}

		void MasterOnCerrarSesion(object sender, EventArgs e)
		{
			OnCerrarSesion();
		}

		void DetailOnCerrarSesion(object sender, EventArgs eventArgs)
		{
			OnCerrarSesion();
		}

		protected virtual void OnCerrarSesion()
		{
			EventHandler handler = CerrarSesion;
			handler?.Invoke(this, EventArgs.Empty);
		}
	}
}
