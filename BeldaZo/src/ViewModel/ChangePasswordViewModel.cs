/*
 * Checks a new password and its confirmation, sends the password through
 * ChangePasswordModel.PostAsync, and reports the outcome as alerts. Alert text is in Spanish only
 * when the current culture's two-letter language code is "es"; any other code gets English. The
 * checks run in a fixed order: empty password, empty confirmation, then mismatch. The first
 * failure shows an alert and stops before any request is made. On success the password is written
 * to Settings.Password and Close becomes true. IsLoading from the base class is raised around the
 * request, which also turns IsEnabled off.
 */
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Models;
using System;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    class ChangePasswordViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Set to true only after the server accepts the new password; no line in this class sets
        /// it back to false.
        /// </summary>
        private bool _close;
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

        private string _password;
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

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                _confirmPassword = value;
                RaisePropertyChanged("ConfirmPassword");
            }
        }

        public ChangePasswordViewModel()
        {

        }

        #region Comandos

        /// <summary>
        /// Each read of the property builds a new RelayCommand. The async lambda converts to an
        /// Action, so Execute returns at the first await and the rest runs later.
        /// </summary>
        public RelayCommand GuardarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // Whitespace counts as empty here, so "   " shows this alert and no request is
                    // sent.
                    if (string.IsNullOrWhiteSpace(Password))
                    {
                        // Only "es" selects Spanish; a code such as "fr" falls through to the
                        // English message.
                        if(Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "You must enter the password.", "OK");
                        }
                        else
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Debe ingresar la contraseña.", "OK");
                        }
                        
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(ConfirmPassword))
                    {
                        if (Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "You must enter the password confirmation.", "OK");
                        }
                        else
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Debe ingresar la confirmación de la contraseña.", "OK");
                        }
                        return;
                    }

                    // This is an ordinal, case-sensitive comparison with no trimming, so "Abc"
                    // against "abc", or "abc " against "abc", shows the mismatch alert.
                    if (Password != ConfirmPassword)
                    {
                        if (Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Passwords do not match.", "OK");
                        }
                        else
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Las contraseñas no coinciden.", "OK");
                        }
                        return;
                    }

                    // Set only after all three checks pass, so a failed check never disables the
                    // view.
                    IsLoading = true;
                    ChangePasswordModel rest = new ChangePasswordModel();
                    var result = await rest.PostAsync(Password);

                    // The result carries the server's error text in two fields, ErrorDescriptionEn
                    // and ErrorDescription. The same language rule picks between them.
                    if (result.Error)
                    {
                        if (Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescriptionEn, "OK");
                        }
                        else
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                        }
                        
                    }
                    else
                    {
                        if (Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "The password was updated correctly.", "OK");
                        }
                        else
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Correcto", "La contraseña se actualizó correctamente", "OK");
                        }
                        
                        // The stored password changes only in this branch, so an error result
                        // leaves the previous value in Settings.
                        Settings.Password = Password;
                        Close = true;
                    }
                    // Reached after the alert in either branch is dismissed. IsEnabled therefore
                    // stays false while the alert is on screen.
                    IsLoading = false;
                });
            }
        }

        #endregion
        
    }
}
