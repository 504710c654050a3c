/*
 * Bottom-tab detail page with a hidden navigation bar and fixed-mode tabs. Going home pops the
 * navigation stack to its root and then selects TbHome. Close-session requests from the profile
 * tab are re-raised as CerrarSesion, which RootPage listens to.
 */
using System;
using System.Threading.Tasks;
using BeldaZo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views.Navigation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TabPage : BottomBar.XamarinForms.BottomBarPage
	{
		public event EventHandler CerrarSesion;

		public TabPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();

			BarTextColor = Color.FromHex("#000000");

			FixedMode = true;
		}

		void TabPefilOnGoHome(object o, EventArgs eventArgs)
		{
			GoHome();
		}

		async void GoHome()
		{
			// The pop is awaited before selecting the tab, so the home tab shows its root page.
			await Navigation.PopToRootAsync();
			SelectedItem = TbHome;
		}

		void PageOnGoHome(object o, EventArgs eventArgs)
		{
			GoHome();
		}

		void TabPefilOnCerrarSesion(object sender, EventArgs eventArgs)
		{
			OnCerrarSesion();
		}

		protected virtual void OnCerrarSesion()
		{
			EventHandler handler = CerrarSesion;
			handler?.Invoke(this, EventArgs.Empty);
		}

		public async Task AbrirHome()
		{
			await Navigation.PopToRootAsync();
			SelectedItem = TbHome;
		}
	}
}
