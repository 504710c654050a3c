/*
 * Profile menu page that shows the stored user name and the app version, and reacts to taps on its
 * list of entries by confirming and performing logout, opening the terms page, or building the
 * entry's page type by reflection and pushing it modally. Logout and returning home are not
 * finished here: they are raised as the CerrarSesion and GoHome events for the hosting code to
 * handle.
 */
using System;
using System.Reflection;
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BeldaZo.Helpers;
using BeldaZo.Models;
using BeldaZo.Views.Shared;
using Plugin.Multilingual;
using Plugin.VersionTracking;
using Plugin.VersionTracking.Abstractions;
using Application = Xamarin.Forms.Application;
using Plugin.Multilingual.Abstractions;



namespace BeldaZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrincipalPefilPage : ContentPage
    {
	    private PrincipalPerfilViewModel _vm;

        public event EventHandler CerrarSesion;
        public event EventHandler GoHome;

        public PrincipalPefilPage()
	    {
	        InitializeComponent ();

	        _vm = new PrincipalPerfilViewModel();
	        BindingContext = _vm;

            LblUser.Text = Entities.Settings.User;

	        IVersionTracking crossVersion = CrossVersionTracking.Current;
	        LblVersion.Text = "v"+crossVersion.CurrentVersion;
	    }

        async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Reads the list's SelectedItem rather than e.Item; a null or non-SampleCategory
            // selection does nothing.
            var sample = LvPantallas.SelectedItem as SampleCategory;
            if (sample != null)
            {

                if (sample.Page == typeof(CerrarSesionPage))
                {
                    // Alert texts are looked up in the resource set of the assembly holding
                    // TranslateExtension, using the culture currently chosen through
                    // CrossMultilingual.
                    var resmgr = new System.Resources.ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
                    var ci = CrossMultilingual.Current.CurrentCultureInfo;
                    var answer = await DisplayAlert( resmgr.GetString("CerrarSesion", ci), resmgr.GetString("CerrarSesionPregunta", ci), resmgr.GetString("Si", ci), resmgr.GetString("No", ci));
                    if (answer)
                    {
                        var model = new LoginModel();
                        await model.LogOutAsync();
                        // Raised only after the user answers yes and LogOutAsync has completed.
                        OnCerrarSesion();
                    }
                }
                else if (sample.Page == typeof(TerminosCondicionesPage))
                {
                    await Navigation.PushModalAsync(new TerminosCondicionesPage());
                }
                else
                {
                    // The entry's type needs a parameterless constructor for CreateInstance.
                    var page = Activator.CreateInstance(sample.Page) as Page;
                    await Navigation.PushModalAsync(page);
                    // Clearing the selection lets the same entry be tapped again later.
                    LvPantallas.SelectedItem = null;
                }
                
            }
        }

        /// <summary>
        /// Forwards a GoHome coming from a child page as this page's own GoHome event.
        /// </summary>
        void PreguntasSocioOnGoHome(object sender, EventArgs eventArgs)
        {
            OnGoHome();
        }

        protected virtual void OnCerrarSesion()
        {
            // Copying the delegate first keeps an unsubscribe between the null check and the call
            // from causing a null invocation.
            EventHandler handler = CerrarSesion;
            handler?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnGoHome()
        {
            EventHandler handler = GoHome;
            handler?.Invoke(this, EventArgs.Empty);
        }
    }
}
