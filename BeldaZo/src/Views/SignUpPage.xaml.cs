/*
 * Runs the sign-up form: it hides the navigation bar, binds to a new SignUpViewModel, sends photo
 * taps to its TakePictureCommand and opens a modal terms page whose Aceptado value is copied into
 * the Terminos checkbox when that page disappears. The view model's property changes are watched,
 * and RegistroCompletado is raised once Close is true.
 */
using System;
using System.ComponentModel;
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
        /// <summary>
        /// Raised once the account is posted and stored; the owner picks the next page.
        /// </summary>
        public event EventHandler RegistroCompletado;

        SignUpViewModel _vm;

        public SignUpPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new SignUpViewModel();
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;

            Foto.GestureRecognizers.Add(new TapGestureRecognizer { Command = _vm.TakePictureCommand });
            VerTerminos.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // The terms page reports its answer when it closes.
                    var page = new TerminosCondicionesPage();
                    page.Disappearing += (sender, e) => Terminos.Checked = page.Aceptado;
                    await Navigation.PushModalAsync(page);
                })
            });
        }

        void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a notification for Close while Close is true raises the event; a Close of false
            // or any other property is ignored.
            if (e.PropertyName == nameof(SignUpViewModel.Close) && _vm.Close)
            {
                RegistroCompletado?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
