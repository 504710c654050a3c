using Xamarin.Forms;

namespace BeldaZo.Views
{
    /// <summary>
    /// Marks the sign-out entry of the menus, which ask and sign out instead of showing it.
    /// </summary>
    public class CerrarSesionPage : ContentPage
    {
    }
}
