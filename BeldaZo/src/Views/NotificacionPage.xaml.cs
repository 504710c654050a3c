/*
 * Shows one notification: the id given to the constructor goes to a NotificacionPageViewModel,
 * which becomes the binding context of a page without a navigation bar.
 */
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificacionPage : ContentPage
    {
        NotificacionPageViewModel _vm;

        public NotificacionPage(long idNotificacion)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new NotificacionPageViewModel(idNotificacion);
            BindingContext = _vm;
        }
    }
}
