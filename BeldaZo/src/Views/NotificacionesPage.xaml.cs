/*
 * Lists the user's notifications through a NotificacionesViewModel. Tapping one pushes a modal
 * NotificacionPage for its IdNotificaciones.
 */
using BeldaZo.Entities;
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificacionesPage : ContentPage
    {
        NotificacionesViewModel _vm;

        public NotificacionesPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new NotificacionesViewModel();
            BindingContext = _vm;
        }

        /// <summary>
        /// The view model does not load by itself; each appearance reloads the list.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await _vm.Buscar();
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast requires the list's items to be Notificaciones.
            var notificacion = (Notificaciones)e.Item;
            await Navigation.PushModalAsync(new NotificacionPage(notificacion.IdNotificaciones));
        }
    }
}
