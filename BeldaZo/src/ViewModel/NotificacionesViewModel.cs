/*
 * Fills an observable list of notifications for the list screen. After a successful load it resets
 * the unread counter: it clears the app badge, zeroes Settings.Notificaciones and broadcasts
 * "Notificaciones" through MessagingCenter. BuscarCommand resets Pagina and TotalPages and then
 * awaits Buscar. Buscar runs two fetch blocks in turn, each gated by IsLoading, so one call can
 * send the request twice. Results from a non-empty response are applied through a queued
 * main-thread action.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BeldaZo.Entities;
using BeldaZo.Models;
using Plugin.Badge;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace BeldaZo.ViewModel
{
    public class NotificacionesViewModel : VellaroViewModelBase
    {
        int _pagina;
        ObservableCollection<Notificaciones> _notificaciones;
        bool _SinNotificaciones;
        bool _notificacion;
        public bool Notificacion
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
        public bool SinNotificaciones
        {
            get
            {
                return _SinNotificaciones;
            }
            set
            {
                _SinNotificaciones = value;
                RaisePropertyChanged("SinNotificaciones");
            }
        }
        public int Pagina
        {
            get
            {
                return _pagina;
            }
            set
            {
                _pagina = value;
                RaisePropertyChanged("Pagina");
            }
        }

        public ObservableCollection<Notificaciones> Notificaciones
        {
            get
            {
                return _notificaciones;
            }

            set
            {
                _notificaciones = value;
                RaisePropertyChanged("Notificaciones");
            }
        }
        public int TotalPages { get; set; }

        /// <summary>
        /// Starts with SinNotificaciones true and an empty list, so the view shows its empty state
        /// before any load.
        /// </summary>
        public NotificacionesViewModel()
        {
            SinNotificaciones = true;
            Pagina = 0;
            TotalPages = 0;
            Notificaciones = new ObservableCollection<Notificaciones>();
        }

        public async Task Buscar()
        {
            // The list is replaced before the IsLoading check, so even a call that finds a load
            // already running empties what the view shows.
            Notificaciones = new ObservableCollection<Notificaciones>();
            if (!IsLoading)
            {
                IsLoading = true;
                NotificacionesModel model = new NotificacionesModel();
                var result = await model.GetListAsync();
                // Count is read before Error is examined. An empty result sets both flags, clears
                // IsLoading at once and skips the badge reset. Because IsLoading is then false,
                // the second block below always runs and fetches again.
                if (result.Result.Count == 0)
                {
                    SinNotificaciones = true;
                    Notificacion = true;
                    IsLoading = false;
                }
                else
                {
                    // Runs later on the UI thread, and IsLoading stays true until it does.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.Error)
                        {
                            await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                        }
                        else
                        {
                            // In this branch Count is above zero, so the result is always false;
                            // for example, 3 items gives false.
                            SinNotificaciones = (result.Result.Count == 0) ? true : false;

                            CrossBadge.Current.ClearBadge();
                            Settings.Notificaciones = 0;
                            MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "Notificaciones");

                            foreach (Notificaciones notificacion in result.Result)
                            {
                                Notificaciones.Add(notificacion);
                            }
                            // Pagina counts successful loads of this block. GetListAsync takes no
                            // page argument here, so Pagina and TotalPages do not change what is
                            // requested.
                            TotalPages = result.TotalPages;
                            Pagina++;
                        }
                        Notificacion = false;
                        IsLoading = false;
                    });
                }
            }
            // Runs when IsLoading is false at this point: after the empty-result path, or after
            // the non-empty path if its queued action has already finished. It swaps in a fresh
            // list and reloads without touching Pagina, TotalPages or SinNotificaciones.
            if (!IsLoading)
            {
                Notificaciones = new ObservableCollection<Notificaciones>();
                IsLoading = true;
                NotificacionesModel model = new NotificacionesModel();
                var result = await model.GetListAsync();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Error)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        CrossBadge.Current.ClearBadge();
                        Settings.Notificaciones = 0;
                        MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "Notificaciones");

                        foreach (Notificaciones notificacion in result.Result)
                        {
                            Notificaciones.Add(notificacion);
                        }
                        // Re-notifies the property itself, on top of the per-item change events
                        // the collection raises during Add.
                        RaisePropertyChanged("Notificaciones");
                    }
                    IsLoading = false;
                });
            }

        }

        public RelayCommand BuscarCommand
        {
            get
            {
                // RelayCommand runs this async lambda without waiting for it. Pagina and
                // TotalPages are zeroed first, so the load starts from the initial state.
                return new RelayCommand(async () =>
                {
                    Notificaciones = new ObservableCollection<Notificaciones>();
                    Pagina = 0;
                    TotalPages = 0;
                    await Buscar();
                });
            }
        }
    }
}
