/*
 * Shows a modal page for changing a password, with the navigation bar hidden, and binds it to a
 * new view model. The page pops itself when the view model's Close becomes true or when the
 * secondary button is clicked.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        /// <summary>
        /// Kept in a field so the property handler can read Close.
        /// </summary>
        private BeldaZo.ViewModel.ChangePasswordViewModel _vm;
        public ChangePasswordPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new BeldaZo.ViewModel.ChangePasswordViewModel();
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;
        }

        /// <summary>
        /// Runs for every property change, so it filters on the Close name and value.
        /// </summary>
        async void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A saved password closes the page, as cancelling does.
            if (e.PropertyName == nameof(BeldaZo.ViewModel.ChangePasswordViewModel.Close) && _vm.Close)
            {
                await Navigation.PopModalAsync();
            }
        }


        /// <summary>
        /// Dismisses the page directly, without informing the view model.
        /// </summary>
        private async void GradientButtonSec_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
