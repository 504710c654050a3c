/*
 * Password-recovery screen, opened modally from LoginPage. It binds a RecoverPasswordViewModel and
 * pops itself off the modal stack when told to.
 */
using BeldaZo.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoverPasswordPage : ContentPage
    {
        RecoverPasswordViewModel _vm;

        /// <summary>
        /// Closes itself when the view model signals "OK" (the recovery mail was sent).
        /// </summary>
        public RecoverPasswordPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new RecoverPasswordViewModel();
            _vm.PropertyChanged += async (sender, e) =>
            {
                // Only the property name is tested, so any change notification named "OK" closes
                // the page whatever the value is.
                if (e.PropertyName == "OK")
                {
                    await Navigation.PopModalAsync();
                }
            };
            BindingContext = _vm;
        }
    }
}
