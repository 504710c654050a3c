/*
 * Loads one notification by its id and exposes it through Notificacion for a detail view. The
 * constructor starts Buscar without awaiting it, so the object is returned while the request is
 * still in flight, and the result is applied later on the main thread.
 */
using GalaSoft.MvvmLight;
using BeldaZo.Entities;
using BeldaZo.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    public class NotificacionPageViewModel:  VellaroViewModelBase
    {

        long IdNotificacion;
        Notificaciones _notificacion;
        public Notificaciones Notificacion
        {
            get
            {
                return _notificacion;
            }
            set
            {
                _notificacion = value;
                RaisePropertyChanged("Notificacion");
            }
        }
        bool _sinNotificacion;
        public bool SinNotificacion
        {
            get
            {
                return _sinNotificacion;
            }
            set
            {
                _sinNotificacion = value;
                RaisePropertyChanged("SinNotificacion");
            }
        }
        public NotificacionPageViewModel(long idnotificacion)
        {

            IdNotificacion = idnotificacion;
            Buscar(IdNotificacion);
        }
        public async Task Buscar(long idNotificacion)
        {
            IsLoading = true;
            NotificacionesModel model = new NotificacionesModel();
            var result = await model.GetAsync(idNotificacion);
            // The alert and the property changes are marshalled to the UI thread. On error
            // Notificacion keeps its previous value, which is null for a new instance, and the
            // extra RaisePropertyChanged still fires so bindings re-read it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    Notificacion = result.Result;
                }
                IsLoading = false;
                RaisePropertyChanged("Notificacion");
            });
        }

    }
}
