/*
 * Page that hides its navigation bar, binds to a fresh CitasViewModel, and, when a list item is
 * tapped, opens the phone dialer with that appointment's visit number.
 */
using BeldaZo.Entities;
using BeldaZo.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CitasPage : ContentPage
    {
        CitasViewModel _vm;

        [Obsolete]
        public CitasPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            _vm = new CitasViewModel();
            

            this.BindingContext = _vm;
        }
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var cita = e.Item as Citas;

            // The tel: URI scheme hands TelefonoVisita to the platform's dialer.
            Device.OpenUri(new Uri(string.Format("tel:{0}", cita.TelefonoVisita)));
        }
    }
}
