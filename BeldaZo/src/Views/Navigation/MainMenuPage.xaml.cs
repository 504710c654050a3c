/*
 * Menu page that handles taps on its list of entries: it confirms and performs logout, opens the
 * terms page, or creates and shows the tapped entry's page type modally. It binds to a new
 * PrincipalPerfilViewModel and tells listeners about logout through the CerrarSesion event, which
 * is raised only after the user confirms and LogOutAsync completes.
 */
using System;
using System.Reflection;
using FFImageLoading.Forms;
using BeldaZo.Models;
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BeldaZo.Helpers;

namespace BeldaZo.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {
        public event EventHandler CerrarSesion;
        public event EventHandler GoHome;
        PrincipalPerfilViewModel _vm;

        public MainMenuPage(INavigation navigation)
        {
            InitializeComponent();
            _vm = new PrincipalPerfilViewModel();
            this.BindingContext = _vm;
        }

        private async void LvPantallas_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The entry is read from the list's SelectedItem; when that is not a SampleCategory,
            // the cast gives null and the tap is ignored.
            var sample = LvPantallas.SelectedItem as SampleCategory;
            if (sample != null)
            {
                if (sample.Page == typeof(CerrarSesionPage))
                {
                    // Dialog texts are looked up by key in the AppResources resources of the
                    // assembly holding TranslateExtension, in the Multilingual plugin's current
                    // culture.
                    var resmgr = new System.Resources.ResourceManager("BeldaZo.Resources.AppResources", typeof(Helpers.TranslateExtension).GetTypeInfo().Assembly);
                    var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
                    bool answer = await DisplayAlert(resmgr.GetString("CerrarS", ci), resmgr.GetString("CerrarSesionPregunta", ci), resmgr.GetString("Si", ci), resmgr.GetString("No", ci));
                    if (answer)
                    {
                        var model = new Models.LoginModel();
                        await model.LogOutAsync();
                        OnCerrarSesion();
                    }
                }
                else if (sample.Page == typeof(TerminosCondicionesPage))
                {
                    await Navigation.PushModalAsync(new TerminosCondicionesPage());
                }
                else
                {
                    // The entry's page type needs a public parameterless constructor; a type that
                    // is not a Page gives null here.
                    var page = Activator.CreateInstance(sample.Page) as Page;
                    await Navigation.PushModalAsync(page);
                }
                // Clears the highlight after every handled tap, including a declined logout.
                LvPantallas.SelectedItem = null;
            }
        }
        protected virtual void OnCerrarSesion()
        {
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
