/*
 * Binds the page to a new InmueblesVentaViewModel; a tapped list row is cast to Inmuebles and
 * pushes a DetalleUsuarioPage for its IdInmueble, so a row of any other type throws.
 */
using BeldaZo.Entities;
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VentaPage : ContentPage
    {
        InmueblesVentaViewModel _vm;

        public VentaPage()
        {
            InitializeComponent();
            _vm = new InmueblesVentaViewModel();
            BindingContext = _vm;
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var inmueble = (Inmuebles)e.Item;
            await Navigation.PushAsync(new DetalleUsuarioPage(inmueble.IdInmueble));
        }
    }
}
