using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    /// <summary>
    /// First page of an unregistered user; App answers its "Login" and "SignUp" messages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        void IniciarSesion_OnClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "Login");
        }

        void Registrarse_OnClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "SignUp");
        }
    }
}
