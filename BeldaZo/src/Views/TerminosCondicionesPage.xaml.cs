/*
 * Shows a document in a web view with a loading indicator, and records in Aceptado whether the
 * user accepted before the page closes itself.
 */
using System;
using Xamarin.Forms;

namespace BeldaZo.Views
{
	public partial class TerminosCondicionesPage : ContentPage
	{
		/// <summary>
		/// Stays false unless the accept button was the last button pressed.
		/// </summary>
		public bool Aceptado { get; set; }

		private bool perfil = false;

		public TerminosCondicionesPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();

			Aceptado = false;

			Loading.IsVisible = true;

			WebViewView.Source = new UrlWebViewSource
			{
				Url = "https://docs.google.com/gview?embedded=true&url=https://files.example/archivos/terminos_condiciones.pdf"
			};
			// Navigating shows the indicator and Navigated hides it, so each page load in the
			// viewer toggles it.
			WebViewView.Navigating += (sender, args) => {
				Loading.IsVisible = true;
			};
			WebViewView.Navigated += (sender, args) => {
				Loading.IsVisible = false;
			};
		}

		private void AceptarButton_OnClicked(object sender, EventArgs e)
		{
			Aceptado = true;

			// Se regresa
			Navigation.PopModalAsync();
		}

		private void CancelarButton_OnClicked(object sender, EventArgs e)
		{
			Aceptado = false;

			if (perfil)
			{
				Navigation.PopAsync();
			}
			else
			{
				// Se regresa
				Navigation.PopModalAsync();
			}
		}
	}
}
