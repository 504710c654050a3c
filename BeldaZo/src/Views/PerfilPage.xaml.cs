/*
 * Profile page that hides the navigation bar, binds to a new PerfilViewModel and lets a tap on the
 * avatar open a localized action sheet, passing a camera or gallery choice to the view model.
 */
using System;
using System.Reflection;
using GalaSoft.MvvmLight.Command;
using BeldaZo.ViewModel;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerfilPage : ContentPage
    {
        /// <summary>
        /// Same instance as BindingContext, so the tap handler acts on the data the page shows.
        /// </summary>
        PerfilViewModel _vm;
        public PerfilPage()
        {
     
            {
                NavigationPage.SetHasNavigationBar(this, false);
               InitializeComponent();

                _vm = new PerfilViewModel();
                BindingContext = _vm;
                var resmgr =
              new System.Resources.ResourceManager(
              "BeldaZo.Resources.AppResources",
              typeof(Helpers.TranslateExtension).GetTypeInfo().Assembly);
                // Captured once here, so later culture changes don't relabel the sheet.
                var ci = CrossMultilingual.Current.CurrentCultureInfo;
                avatar.GestureRecognizers.Add(new TapGestureRecognizer(async (view) =>
                {
                     var action = await DisplayActionSheet(resmgr.GetString("SeleccionarFoto", ci), resmgr.GetString("Cancelar", ci), null, new string[] { resmgr.GetString("Camara", ci), resmgr.GetString("Galeria", ci) });
                    // The result is matched against the same localized labels; any other result,
                    // such as the cancel label, calls nothing.
                    if (action == resmgr.GetString("Camara", ci))
                        _vm.TakePicture();

                    if (action == resmgr.GetString("Galeria", ci))
                        _vm.PickPicture();
                }));
            }
        }

     
       
    }
}
