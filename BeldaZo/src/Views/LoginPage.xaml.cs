/*
 * Sign-in screen bound to a LoginViewModel. The page listens to the view model's PropertyChanged
 * and raises LoginConfirmado when Close becomes true, leaving the next page to whoever subscribed.
 * The forgotten-password label opens RecoverPasswordPage modally.
 */
using System;
using System.ComponentModel;
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Raised when the view model closes the screen; the owner picks the next page.
        /// </summary>
        public event EventHandler LoginConfirmado;

        LoginViewModel _vm;

        public LoginPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new LoginViewModel();
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;
            OlvidasteContrasena.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () => await Navigation.PushModalAsync(new RecoverPasswordPage()))
            });
        }

        void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The value is checked as well as the name, because Close can also change to false,
            // and that must not confirm the login.
            if (e.PropertyName == nameof(LoginViewModel.Close) && _vm.Close)
            {
                LoginConfirmado?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
