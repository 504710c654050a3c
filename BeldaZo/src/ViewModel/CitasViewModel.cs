/*
 * Loads the list of Citas from CitasModel.GetListAsync into an observable collection for binding.
 * It also keeps SinCitas true whenever there is nothing to show. The constructor starts the first
 * load without awaiting it, and BuscarCommand repeats the load. Buscar does nothing while
 * IsLoading is already true, so a refresh requested during a load is dropped rather than queued.
 * Results are applied on the main thread, and IsLoading is cleared there.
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
    class CitasViewModel : VellaroViewModelBase
    {
        private ObservableCollection<Citas> _citas;
        public ObservableCollection<Citas> Citas
        {
            get
            {
                return _citas;
            }
            set
            {
                _citas = value;
                RaisePropertyChanged("Citas");
            }
        }

        private bool _SinCitas;
        public bool SinCitas
        {
            get
            {
                return _SinCitas;
            }
            set
            {
                _SinCitas = value;
                RaisePropertyChanged("SinCitas");
            }
        }

        public CitasViewModel()
        {
            // Starts true so the empty state shows until a load returns at least one item.
            SinCitas = true;
            Citas = new ObservableCollection<Citas>();
            // Not awaited, so the constructor returns while the request is still in flight.
            Buscar();
        }

        #region Metodos
        public async Task Buscar()
        {
            // A call made during a running load returns at once, and its returned Task completes
            // without fetching anything.
            if (!IsLoading)
            {
                IsLoading = true;
                Citas = new ObservableCollection<Citas>();
                CitasModel model = new CitasModel();
                var result = await model.GetListAsync();
                // IsLoading is cleared inside this callback, so the guard above stays closed until
                // the items have been added.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Error)
                    {
                        SinCitas = true;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        // An empty result sets true and three items set false. The loop then adds
                        // the items one by one, raising a collection change for each.
                        SinCitas = result.Result.Count == 0;
                        foreach (var inmueble in result.Result)
                        {
                            Citas.Add(inmueble);
                        }
                        RaisePropertyChanged("Citas");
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
                    // This replacement happens even when Buscar returns early because a load is
                    // running. The running load's callback adds to whichever collection Citas
                    // holds at that moment.
                    Citas = new ObservableCollection<Citas>();
                    await Buscar();
                });
            }
        }

        #endregion

    }
}
