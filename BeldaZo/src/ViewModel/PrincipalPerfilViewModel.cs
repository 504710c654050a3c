/*
 * Supplies the profile menu: the signed-in user's name, the app version and a fixed list of menu
 * entries. Each entry pairs a localized label and an icon with the type of page to open. The
 * constructor fills the header fields and then calls Buscar. Buscar contains no await, so it
 * completes before the constructor returns.
 */
using GalaSoft.MvvmLight;
using BeldaZo.Helpers;
using BeldaZo.Models;
using BeldaZo.Views;
using BeldaZo.Views.Shared;
using Plugin.DeviceInfo;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BeldaZo.ViewModel
{
    public class PrincipalPerfilViewModel : VellaroViewModelBase
    {
        ObservableCollection<SampleCategory> _pantallas;
        SampleCategory _pantallaSeleccionada;
        string _userText;
        string _currentVersion;
        public ObservableCollection<SampleCategory> Pantallas
        {
            get
            {
                return _pantallas;
            }

            set
            {
                _pantallas = value;
                RaisePropertyChanged("Pantallas");
            }
        }

        public SampleCategory PantallaSeleccionada
        {
            get
            {
                return _pantallaSeleccionada;
            }

            set
            {
                _pantallaSeleccionada = value;
                RaisePropertyChanged("PantallaSeleccionada");
            }
        }

        public string UserText
        {
            get
            {
                return _userText;
            }

            set
            {
                _userText = value;
                RaisePropertyChanged("UserText");
            }
        }

        public string CurrentVersion
        {
            get
            {
                return _currentVersion;
            }

            set
            {
                _currentVersion = value;
                RaisePropertyChanged("CurrentVersion");
            }
        }
        public PrincipalPerfilViewModel()
        {
            Pantallas = new ObservableCollection<SampleCategory>();
            UserText = Entities.Settings.User;
            var info = Plugin.VersionTracking.CrossVersionTracking.Current;
            // A tracked current version of 2.1 is shown as "v2.1".
            CurrentVersion = "v" + info.CurrentVersion;
            Buscar();

        }

        /// <summary>
        /// Appends seven entries without clearing Pantallas, so a second call duplicates the menu.
        /// Labels are looked up once, in the culture that is current at that moment, and a later
        /// language change does not relabel them. The last two entries share the lock icon and
        /// differ only by page.
        /// </summary>
        public async Task Buscar()
        {
            var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            IsLoading = true;
            Pantallas.Add(new SampleCategory { Icon = Icon.FAForward, Name = resmgr.GetString("Citas", ci), Page = typeof(CitasPage)});
            Pantallas.Add(new SampleCategory { Icon = Icon.FAUser, Name = resmgr.GetString("InformaciónPersonal", ci), Page = typeof(PerfilPage)});
            Pantallas.Add(new SampleCategory { Icon = Icon.FABell, Name = resmgr.GetString("Notificaciones", ci), Page = typeof(NotificacionesPage)});
            Pantallas.Add(new SampleCategory { Icon = Icon.FALaw, Name = resmgr.GetString("TermCondiciones", ci), Page = typeof(TerminosCondicionesPage) });
            Pantallas.Add(new SampleCategory { Icon = Icon.FAInfoCircle, Name = resmgr.GetString("AcercaDe", ci), Page = typeof(AboutPage) });
            Pantallas.Add(new SampleCategory { Icon = Icon.FALock, Name = resmgr.GetString("CambiarPasword", ci), Page = typeof(ChangePasswordPage)});
            Pantallas.Add(new SampleCategory { Icon = Icon.FALock, Name = resmgr.GetString("CerrarSesion", ci), Page = typeof(CerrarSesionPage) });
            IsLoading = false;
        }

    }

    /// <summary>
    /// Menu item model. Page stores a page Type rather than an instance, so the page is created by
    /// whatever code reads the entry.
    /// </summary>
    public class SampleCategory
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public Type Page { get; set; }

    }
}
