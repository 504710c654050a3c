/*
 * Backs the profile edit screen. It loads the current profile into User, lets the user replace the
 * photo from the camera or the gallery, and validates and posts the edited profile. Both photo
 * methods write the bytes into User.Foto and publish a preview through Image, so Guardar sends the
 * chosen photo along with the text fields. The constructor starts the load without awaiting it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Helpers;
using BeldaZo.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace BeldaZo.ViewModel
{

    public class PerfilViewModel : VellaroViewModelBase
    {

        ProfileUser _user;
        public ProfileUser User
        {
            get
            {
                return _user;
            }

            set
            {
                _user = value;
                RaisePropertyChanged("User");
            }
        }
        ImageSource _image;
        public ImageSource Image
        {
            get
            {
                return _image;
            }

            set
            {
                _image = value;
                RaisePropertyChanged("Image");
            }
        }
        /// <summary>
        /// User gets an empty ProfileUser first, so bindings and the photo methods have an object
        /// before Buscar's result replaces it.
        /// </summary>
        public PerfilViewModel()
        {
            User = new ProfileUser();
            Buscar();
        }


        /// <summary>
        /// On error the current User stays in place; for a new instance that is the empty
        /// placeholder.
        /// </summary>
        public async Task Buscar()
        {
            IsLoading = true;
            PerfilModel model = new PerfilModel();
            var result = await model.GetAsync();
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    User = result.Result;
                }
                IsLoading = false;
            });
        }

        public async Task TakePicture()
        {
            var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            // Initialize has to finish before the availability flags below are read.
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("NoCamara", ci), "OK");
                return;
            }

            // Uses the front camera, medium size and compression quality 30. SaveToAlbum false
            // keeps the shot out of the device gallery.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveToAlbum = false,
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 30,
                PhotoSize = PhotoSize.Medium
            });

            // A null file means no photo came back, for example when the camera was cancelled;
            // nothing is changed.
            if (file == null)
                return;

            byte[] foto;

            using (file)
            using (var memoryStream = new MemoryStream())
            {
                int vuelta = 0;
                using (var fotoStream = file.GetStreamWithImageRotatedForExternalStorage())
                    fotoStream.CopyTo(memoryStream);
                foto = memoryStream.ToArray();
                // Retries while the copied bytes are empty: up to 10 passes, each re-reading the
                // file and pausing 1 s only when still empty. Example: the first read gives 0
                // bytes and the re-read gives 50000, so there is one extra read, one 1 s pause,
                // then nine idle passes. Re-reading into the same memoryStream only happens while
                // it holds nothing, so bytes never double. If every read stays empty, foto ends as
                // an empty array after about 10 s.
                while (vuelta < 10)
                {
                    if (foto.Count() == 0)
                    {
                        using (var fotoStream = file.GetStreamWithImageRotatedForExternalStorage())
                            fotoStream.CopyTo(memoryStream);
                        foto = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }
                    vuelta = vuelta + 1;
                }
            }
            // The same array backs User.Foto for Guardar and the preview stream below.
            User.Foto = foto;
            // Each call of the factory reads the photo from its start.
            Image = ImageSource.FromStream(() => new MemoryStream(foto));
        }

        /// <summary>
        /// Same flow as TakePicture but from the gallery. It checks only IsPickPhotoSupported and
        /// reads the file with plain GetStream.
        /// </summary>
        public async Task PickPicture()
        {
            var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;

            await CrossMedia.Current.Initialize();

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

            byte[] foto;

            using (file)
            using (var memoryStream = new MemoryStream())
            {
                int vuelta = 0;
                using (var fotoStream = file.GetStream())
                    fotoStream.CopyTo(memoryStream);
                foto = memoryStream.ToArray();
                // Same bounded retry as in TakePicture: at most 10 passes, pausing 1 s only while
                // no bytes have been read.
                while (vuelta < 10)
                {
                    if (foto.Count() == 0)
                    {
                        using (var fotoStream = file.GetStream())
                            fotoStream.CopyTo(memoryStream);
                        foto = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }
                    vuelta = vuelta + 1;
                }
            }
            User.Foto = foto;
            Image = ImageSource.FromStream(() => new MemoryStream(foto));
        }

        /// <summary>
        /// Checks first name, paternal surname, birth date and address in that order, stopping at
        /// the first failure with a localized alert. Validation failures return before IsLoading is
        /// raised.
        /// </summary>
        public async Task Guardar()
        {
            var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            if (string.IsNullOrWhiteSpace(User.Nombres))
            {
                await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("NombreObligatorio", ci), "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(User.ApellidoPaterno))
            {
                await Application.Current.MainPage.DisplayAlert("Error", resmgr.GetString("ApellidoObligatorio", ci), "OK");
                return;
            }
            var fecha = User.FechaNacimiento;
            DateTime fecha2 = DateTime.Now.Date;
            // The date must be strictly before today's midnight. A value of today at 00:00 equals
            // fecha2, and one later today is greater, so both are rejected; any time yesterday
            // passes.
            if (fecha > fecha2 || fecha == fecha2)
            {
                await Application.Current.MainPage.DisplayAlert(resmgr.GetString("Error", ci), resmgr.GetString("FechaIncorrecta", ci), "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(User.Direccion))
            {
                await Application.Current.MainPage.DisplayAlert(resmgr.GetString("Error", ci), resmgr.GetString("AgregarDireccion", ci), "OK");
                return;
            }
            IsLoading = true;
            PerfilModel model = new PerfilModel();
            // PostAsync receives the whole User object, including Foto if a photo was taken or
            // picked.
            var result = await model.PostAsync(User);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Info", resmgr.GetString("GuardadoExito", ci), "OK");
            }
            IsLoading = false;
        }

        public RelayCommand GuardarCommand
        {
            get
            {
                // Guardar's Task is awaited inside an async lambda, which RelayCommand itself runs
                // without waiting.
                return new RelayCommand(async () =>
                {
                    await Guardar();
                });
            }
        }
    }
}
