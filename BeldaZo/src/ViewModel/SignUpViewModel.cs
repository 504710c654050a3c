/*
 * Drives a sign-up screen. It collects a user's registration fields, a photo taken with the camera
 * or picked from the gallery, and acceptance of the terms, then posts the user through
 * SignUpModel. The two photo methods fill User.Foto, the preview Image and CheckPicture, and
 * Registrarse refuses to post while User.Foto is null, so a photo step must finish first. On a
 * successful post the account details go into Settings and Close becomes true. Each message is
 * chosen by the current culture's two-letter language: "es" gets Spanish text and every other
 * language gets English.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Helpers;
using BeldaZo.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Multilingual;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    public class SignUpViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Backing fields for the bindable properties below; each setter stores the value and then
        /// raises PropertyChanged with the property's name so bound views refresh.
        /// </summary>
        bool _close;
        SignUpUser _user;
        ImageSource _image;
        bool _checkPicture;
        /// <summary>
        /// Plain auto-property that raises no change notification; Registrarse reads its current
        /// value only when it runs.
        /// </summary>
        public bool AceptoTerminos { get; set; }

        /// <summary>
        /// Set to true only after a successful registration, and nothing in this class sets it back
        /// to false.
        /// </summary>
        public bool Close
        {
            get { return _close; }
            set { _close = value; RaisePropertyChanged("Close"); }
        }

        public SignUpUser User
        {
            get { return _user; }
            set { _user = value; RaisePropertyChanged("User"); }
        }
        public ImageSource Image
        {
            get { return _image; }
            set { _image = value; RaisePropertyChanged("Image"); }
        }
        /// <summary>
        /// Stays false until TakePicture or PickPicture gets a non-null file and stores its bytes.
        /// </summary>
        public bool CheckPicture
        {
            get { return _checkPicture; }
            set { _checkPicture = value; RaisePropertyChanged("CheckPicture"); }
        }

        public int IdCliente { get; set; }

        /// <summary>
        /// Starts with an empty SignUpUser, so until the view fills it, every required-field check
        /// in Registrarse fails at the first one, the name.
        /// </summary>
        public SignUpViewModel()
        {
            this.IsLoading = false;
            this.CheckPicture = false;
            this.User = new SignUpUser();
        }

        /// <summary>
        /// Takes a small front-camera photo that is also saved to the album, reads its rotated
        /// stream into a byte array, and publishes it as User.Foto and as the preview Image.
        /// </summary>
        public async Task TakePicture()
        {
            await CrossMedia.Current.Initialize();

            // If either capability flag is false, the method alerts and returns without touching
            // User.Foto, Image or CheckPicture.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error", "No available camera was found", "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error", "No se encontró una cámara disponible", "OK");
                return;
            }
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveToAlbum = true,
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.Small
            });


            // A null file means no photo came back, for example when the capture is cancelled, so
            // the earlier photo state stays as it was.
            if (file == null)
                return;

            byte[] byteArray;
            // The media file and the buffer are disposed at the end of this block, so every read
            // of the file must happen inside it.
            using (file)
            using (var memoryStream = new MemoryStream())
            {
                int conta = 0;
                using (var fotoStream = file.GetStreamWithImageRotatedForExternalStorage())
                    fotoStream.CopyTo(memoryStream);

                byteArray = memoryStream.ToArray();

                // The loop always runs 10 passes, but it re-reads the stream and waits one second
                // only while the buffer is still empty. If the first read is empty and the second
                // returns data, pass 0 waits 1 s and passes 1 to 9 do nothing. If every read is
                // empty, byteArray stays a zero-length, non-null array and is stored anyway.
                while (conta < 10)
                {
                    if (byteArray.Count() == 0)
                    {                        
                        using (var fotoStream = file.GetStreamWithImageRotatedForExternalStorage())
                            fotoStream.CopyTo(memoryStream);

                        byteArray = memoryStream.ToArray();

                        await Task.Delay(1000);
                    }
                    conta++;
                }
            }

            User.Foto = byteArray;
            // The factory wraps the same array in a new MemoryStream each time the image source
            // opens it, so the image can be read more than once.
            Image = ImageSource.FromStream(() => new MemoryStream(byteArray));
            this.CheckPicture = true;
        }

        /// <summary>
        /// Picks a gallery photo at medium size and 30 quality, then follows the same copy, retry
        /// and publish steps as TakePicture, using the plain stream with no rotation step.
        /// </summary>
        public async Task PickPicture()
        {

            // Error text here comes from the AppResources resource set in the assembly that holds
            // TranslateExtension, and GetString looks it up for the current culture rather than
            // the inline English or Spanish pair.
            ResourceManager resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;

            await CrossMedia.Current.Initialize();

            // Only gallery-pick support is checked here; no camera checks apply to this path.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("NoPermisos", ci), "OK");
                return;
            }
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 30
            });


            if (file == null)
                return;

            byte[] byteArray;
            using (file)
            using (var memoryStream = new MemoryStream())
            {
                int conta = 0;
                using (var fotoStream = file.GetStream())
                    fotoStream.CopyTo(memoryStream);

                byteArray = memoryStream.ToArray();

                // Same bounded retry as in TakePicture: at most ten passes, with a one-second wait
                // only while no bytes have been read.
                while (conta < 10)
                {
                    if (byteArray.Count() == 0)
                    {
                        using (var fotoStream = file.GetStream())
                            fotoStream.CopyTo(memoryStream);

                        byteArray = memoryStream.ToArray();

                        await Task.Delay(1000);
                    }
                    conta++;
                }
            }

            User.Foto = byteArray;
            Image = ImageSource.FromStream(() => new MemoryStream(byteArray));
            this.CheckPicture = true;
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns at the first failure, so each call shows at
        /// most one validation alert and posts nothing until every check passes.
        /// </summary>
        public async Task Registrarse()
        {
            if (string.IsNullOrWhiteSpace(User.Nombres))
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                         , "The name is necessary."
                         , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                         , "El nombre es obligatorio."
                         , "OK");
                return;
            }                       

            if (string.IsNullOrWhiteSpace(User.ApellidoPaterno))
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "The surname is necessary"
                        , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "El apellido es obligatorio"
                        , "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(User.Correo))
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "The e-mail is necessary"
                        , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "El correo es obligatorio"
                        , "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(User.TelefonoMovil))
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "The Mobile number is necessary"
                        , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "El campo Teléfono es obligatorio"
                        , "OK");
                return;
            }

            // Because the comparison is against today's date at midnight, only birth dates
            // strictly before today pass: today and any later day are rejected, and yesterday is
            // accepted.
            if (User.FechaNacimiento.HasValue && (User.FechaNacimiento > DateTime.Now.Date || User.FechaNacimiento == DateTime.Now.Date))
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "The Birth Date field cannot be equal to or greater than the current date."
                        , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "El campo Fecha Nacimiento no puede ser igual o mayor a la fecha actual."
                        , "OK");
                return;
            }

            // A missing birth date gets the same message as a future one, since both branches show
            // identical text.
            if (User.FechaNacimiento == null)
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                       , "The Birth Date field cannot be equal to or greater than the current date."
                       , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                       , "El campo Fecha Nacimiento no puede ser igual o mayor a la fecha actual."
                       , "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(User.Direccion))
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                         , "The Address field cannot be empty."
                         , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                         , "El campo Dirección no puede quedar vacio"
                         , "OK");
                return;
            }

            // Only null is rejected here, so a zero-length array left by a photo method still
            // passes this check.
            if (User.Foto == null)
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "The Take photo field cannot be empty."
                        , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , "El campo Tomar Foto no puede quedar vacio"
                        , "OK");
                return;
            }

            // Terms acceptance is checked last and uses an "Info" or "Información" title instead
            // of "Error".
            if(!AceptoTerminos)
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Info" 
                        , "You must accept the terms and conditions."
                        , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Información" 
                        , "Debe aceptar los términos y condiciones."
                        , "OK");
                return;
            }

            // The client id is set to 1 just before posting, and this same value is later copied
            // into Settings.IdCliente.
            User.IdCliente = 1;
            // The loading flag is raised only after every validation has passed, so failed checks
            // never show the loading state.
            IsLoading = true;
            SignUpModel model = new SignUpModel();
            RootObject<int> result = await model.PostAsync(User);

            // When the post reports an error, the server's English or Spanish description is shown
            // by language, and the Settings and Close values are left unchanged.
            if (result.Error)
            {
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , result.ErrorDescriptionEn
                        , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Error"
                        , result.ErrorDescription
                        , "OK");
            }
            else
            {
                // On success the registered flag, the email as the user name, the password and the
                // client id are saved to Settings.
                Settings.Registrado = true;
                Settings.User = User.Correo;
                Settings.Password = User.Password;
                Settings.IdCliente = User.IdCliente;
                if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                    await Application.Current.MainPage.DisplayAlert("Info"
                         , "An email will be sent to your email address to confirm your registration"
                         , "OK");
                else
                    await Application.Current.MainPage.DisplayAlert("Correcto"
                         , "Se enviara un email a su direccion de correo para confirmar su registro"
                         , "OK");
                // Close is set only after the confirmation alert has been dismissed, because the
                // alert is awaited first.
                this.Close = true;
            }
            // Reached after both the error and the success branch, so the loading flag is cleared
            // either way.
            IsLoading = false;

        }

        /// <summary>
        /// Each read of this property builds a new command that shows an action sheet with
        /// localized labels. The answer is then matched against those same labels, so Cancel or
        /// dismissing the sheet matches neither and does nothing.
        /// </summary>
        public RelayCommand TakePictureCommand
        {
            get => new RelayCommand(async () =>
                   {
                       string[] opciones = new[]
                       {
                   "Camara",
                   "Galeria"
                   };

                       string[] options = new[]
                      {
                   "Camera",
                   "Gallery"
                   };

                

                       string  answer = "";

                       if (CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName != "es")
                       {
                           answer = await Application.Current.MainPage.DisplayActionSheet("How do you want to continue?", "Cancel", null, options);

                           if (answer == "Camera")
                               await TakePicture();
                           else if (answer == "Gallery")
                               await PickPicture();
                       }
                       else
                       {
                           answer = await Application.Current.MainPage.DisplayActionSheet("¿Como desea continuar?", "Cancelar", null, opciones);

                           if (answer == "Camara")
                               await TakePicture();
                           else if (answer == "Galeria")
                               await PickPicture();
                       }
                   });
        }

        /// <summary>
        /// Each read builds a new command that awaits Registrarse, so all validation and posting
        /// happen in that method.
        /// </summary>
        public RelayCommand RegistrarseCommand
        {
            get => new RelayCommand(async () =>
                {
                    await Registrarse();
                });
        }


    }
}
