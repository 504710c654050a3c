/*
 * Loads the listings fetched with the "Venta" argument from InmueblesModel.GetListAsync into an
 * observable collection. SinInmuebles reports whether the list is empty. The first load starts
 * from the constructor without being awaited, and BuscarCommand reloads. While IsLoading is true,
 * Buscar returns without doing anything, so a second request is not queued. The result is applied
 * on the main thread, which also clears IsLoading.
 */
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    class InmueblesVentaViewModel : VellaroViewModelBase
    {
        #region Propiedades


        private ObservableCollection<Inmuebles> _inmuebles;
        public ObservableCollection<Inmuebles> Inmuebles
        {
            get
            {
                return _inmuebles;
            }
            set
            {
                _inmuebles = value;
                RaisePropertyChanged("Inmuebles");
            }
        }

        private bool _sinInmuebles;
        public bool SinInmuebles
        {
            get
            {
                return _sinInmuebles;
            }
            set
            {
                _sinInmuebles = value;
                RaisePropertyChanged("SinInmuebles");
            }
        }
        #endregion

        private Inmuebles _categoria;
        public InmueblesVentaViewModel()
        {
            // Starts true so the view shows the empty state until listings arrive.
            SinInmuebles = true;
            Inmuebles = new ObservableCollection<Inmuebles>();
            // Not awaited; construction finishes while the request runs.
            Buscar();
        }

        #region Metodos
        public async Task Buscar()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                // Cleared before the request, so the view shows an empty list during loading.
                Inmuebles = new ObservableCollection<Inmuebles>();
                InmueblesModel model = new InmueblesModel();
                // "Venta" selects this list; the rental view model passes "Renta" to the same
                // method.
                var result = await model.GetListAsync("Venta");
                // Items are added on the main thread, and only after that is IsLoading reset,
                // which reopens the guard.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Error)
                    {
                        SinInmuebles = true;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        // Computed from the returned count, for example 0 gives true and 2 gives
                        // false.
                        SinInmuebles = result.Result.Count == 0;
                        foreach (var inmueble in result.Result)
                        {
                            Inmuebles.Add(inmueble);
                        }
                        RaisePropertyChanged("Inmuebles");
                    }
                    
                    IsLoading = false;
                });
            }
        }
        #endregion

        #region Comandos

        public RelayCommand BuscarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // Runs even when Buscar skips because of a running load. The running load's
                    // callback then adds into this new collection.
                    Inmuebles = new ObservableCollection<Inmuebles>();
                    await Buscar();
                });
            }
        }

        #endregion

    }
}
