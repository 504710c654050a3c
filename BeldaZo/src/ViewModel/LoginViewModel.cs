/*
 * Drives the login screen: it holds the typed credentials, validates them, authenticates through
 * LoginModel and tells the view it is done by setting Close. The constructor can start a login at
 * once from values kept in Settings, so a returning confirmed user signs in without typing. Each
 * command property builds a new RelayCommand on every read. The Task returned by the wrapped async
 * method is discarded, so callers never wait for it. IsLoading is raised while server work runs
 * and cleared again on every return path that follows.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Helpers;
using BeldaZo.Models;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    public class LoginViewModel: VellaroViewModelBase
    {
        #region Propiedades
        /// <summary>
        /// Set to true on a successful login and by Registrate. The setter raises a notification on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        bool _close;
        public bool Close
        {
            get
            {
                return _close;
            }
            set
            {
                _close = value;
                RaisePropertyChanged("Close");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so a binding only sees the value it has
        /// when the binding is made.
        /// </summary>
        public string MainText { get; set; }
        string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        string _login;

        public string Login
        {
            get
            {
                return _login;
            }

            set
            {
                _login = value;
                RaisePropertyChanged("Login");
            }
        }

        #endregion
        #region Metodos
        /// <summary>
        /// IsInDesignMode skips all Settings access when a designer builds the view model. For a
        /// confirmed account both inner branches fill the fields and run the login. The only
        /// difference is that without a Token, a blank Settings.User stops the automatic login. So
        /// a token, or else a stored user, leads to an automatic login, and neither leaves the
        /// fields empty. An unconfirmed account only gets Login prefilled.
        /// </summary>
        public LoginViewModel()
        {
            if (!IsInDesignMode)
            {
                if (Settings.Confirmado)
                {
                    if (!string.IsNullOrWhiteSpace(Settings.Token))
                    {
                        Login = Settings.User;
                        Password = Settings.Password;
                        // Execute returns when SetLoginAsync reaches its first await, so the
                        // constructor finishes before authentication does. The outcome reaches the
                        // view later through Close or an alert.
                        IngresarCommand.Execute(null);
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(Settings.User))
                        {
                            Login = Settings.User;
                            Password = Settings.Password;
                            IngresarCommand.Execute(null);
                        }
                    }
                }
                else
                    Login = Settings.User;
            }

        }

        #endregion
        #region Comandos
        public RelayCommand IngresarCommand
        {

            get { return new RelayCommand(() => SetLoginAsync()); }
        }

        /// <summary>
        /// Checks Login and then Password, showing a localized alert and stopping at the first
        /// blank one; only after both checks pass is AutenticarUsuarioAsync called. On a server
        /// error the returned ErrorDescription is shown. On success Registrado and Confirmado are
        /// both set before Close, so a later construction sees Confirmado true.
        /// </summary>
        async Task SetLoginAsync()
        {
            var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            // IsLoading goes up before validation, so each early return below has to clear it
            // again.
            IsLoading = true;
            if (string.IsNullOrWhiteSpace(Login))
            {
                await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("ValidacionCorreo", ci), "OK");
                IsLoading = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(Password))
            {
                await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("ValidacionPassword", ci), "OK");
                IsLoading = false;
                return;
            }
            LoginModel rest = new LoginModel();
            RootObject<int> result = await rest.AutenticarUsuarioAsync(Login, Password);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                IsLoading = false;
                return;
            }
            else
            {
                IsLoading = false;
                Settings.Registrado = true;
                Settings.Confirmado = true;
                Close = true;
            }

        }

        public RelayCommand RegistrarseCommand
        {

            get { return new RelayCommand(() => Registrate()); }
        }

        /// <summary>
        /// Empties the stored user and password and clears Registrado, then closes. With User
        /// blank, a later constructor with no Token will not log in automatically.
        /// </summary>
        void Registrate()
        {
            Settings.Registrado = false;
            Settings.User = "";
            Settings.Password = "";
            Close = true;
        }

        public RelayCommand RestablecerCommand
        {

            get { return new RelayCommand(() => SetRestablecerAsync()); }
        }


        /// <summary>
        /// Asks for confirmation first, then asks the server to mail the typed e-mail (Login) a
        /// recovery link; a blank value is not checked here.
        /// </summary>
        async Task SetRestablecerAsync()
        {
            var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            var response1 = await Application.Current.MainPage.DisplayAlert("Info", resmgr.GetString("RecuperarContrasenaConfirmacion", ci), resmgr.GetString("Si", ci), "No");
            if (response1)
            {

                IsLoading = true;

                RecoverPasswordModel rest = new RecoverPasswordModel();
                RootObject<bool> result = await rest.PostAsync(Login);
                if (result.Error)
                {
                    // A failure here shows the localized GuardadoError text rather than the
                    // server's ErrorDescription.
                    await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("GuardadoError",ci), "OK");
                    IsLoading = false;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Info", resmgr.GetString("RecuperarContrasenaEnviada", ci), "OK");
                    IsLoading = false;
                }
            }

        }


        #endregion

    }
}
