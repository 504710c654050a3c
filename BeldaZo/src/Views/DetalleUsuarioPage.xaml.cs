/*
 * Builds a detail page for the given idInmueble, binding it to a view model and opening a
 * WebViewPage modally when the WebSite element is tapped.
 */
using BeldaZo.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class DetalleUsuarioPage : ContentPage
    {
        DetallesPageViewModel _vm;
        public DetalleUsuarioPage(long idInmueble)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new DetallesPageViewModel(idInmueble);
            BindingContext = _vm;
            // Must follow InitializeComponent, which creates WebSite; each tap pushes a new modal
            // page for the same id.
            WebSite.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await Navigation.PushModalAsync(new WebViewPage(idInmueble))) });
        } 
    }
}
