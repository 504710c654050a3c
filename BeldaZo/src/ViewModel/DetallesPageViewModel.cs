/*
 * Fetches the details of one item by its id through DetallesPageModel.GetAsync and exposes them as
 * Detalles for binding. The constructor starts the request without awaiting it. The result is
 * applied on the main thread: an error shows an alert and leaves Detalles unset, and a success
 * replaces it.
 */
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    class DetallesPageViewModel : VellaroViewModelBase
    {
        #region Propiedades


        private DetallesPage _detallesPage;
        public DetallesPage Detalles
        {
            get
            {
                return _detallesPage;
            }
            set
            {
                _detallesPage = value;
                RaisePropertyChanged("Detalles");
            }
        }

        private bool _sinDetalles;
        public bool SinDetalles
        {
            get
            {
                return _sinDetalles;
            }
            set
            {
                _sinDetalles = value;
                RaisePropertyChanged("SinDetalles");
            }
        }

        #endregion

        public DetallesPageViewModel(long IdInmueble)
        {
            // No other line in this class assigns SinDetalles after this.
            SinDetalles = true;
            // Not awaited; the constructor returns before Detalles is filled.
            Buscar(IdInmueble);
        }

        #region Metodos
        public async Task Buscar(long IdInmueble)
        {
            // The base constructor leaves IsLoading false, so the first call always passes this
            // check.
            if (!IsLoading)
            {
                IsLoading = true;
                DetallesPageModel model = new DetallesPageModel();
                var result = await model.GetAsync(IdInmueble);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Error)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        // The object is replaced whole, so bindings receive a single "Detalles"
                        // notification.
                        Detalles = result.Result;
                    }
                    IsLoading = false;
                });
            }
        }
        #endregion

    }
}
