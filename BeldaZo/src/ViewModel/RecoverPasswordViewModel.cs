/*
 * Handles the standalone password-recovery form. GuardarCommand checks that Correo is filled, asks
 * the server to send recovery mail to that address and reports the outcome in an alert.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Helpers;
using BeldaZo.Models;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    public class RecoverPasswordViewModel : VellaroViewModelBase
    {
        string _correo;

        public string Correo
        {
            get
            {
                return _correo;
            }
            set
            {
                _correo = value;
                RaisePropertyChanged("Correo");
            }
        }
        public RecoverPasswordViewModel()
        {

        }

        public RelayCommand GuardarCommand
        {
            get
            {
                // A blank Correo shows ValidacionCorreo and returns before IsLoading is raised.
                // Unlike the recovery path in LoginViewModel, a server failure here shows the
                // server's own ErrorDescription.
                return new RelayCommand(async () =>
                {
                    var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
                    var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
                    if (string.IsNullOrWhiteSpace(Correo))
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("ValidacionCorreo", ci), "OK");
                        return;
                    }

                    IsLoading = true;

                    RecoverPasswordModel rest = new RecoverPasswordModel();
                    RootObject<bool> result = await rest.PostAsync(Correo);
                    if (result.Error)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", resmgr.GetString("RecuperarContrasenaEnviada", ci), "OK");
                        // Only on success, a change notification named OK is raised for any
                        // listener that watches that name.
                        RaisePropertyChanged("OK");
                    }
                    // IsLoading is cleared after both outcomes.
                    IsLoading = false;

                });
            }
        }
    }
}
