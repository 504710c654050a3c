/*
 * User profile model that bound views can watch. Setting any of the three name parts raises a
 * change notification for NombreCompleto, the derived full name, so a bound label refreshes. The
 * other fields (contact data, address, photo as URI or bytes, and birth date) are plain properties
 * and raise no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BeldaZo.Entities
{
   public class ProfileUser :INotifyPropertyChanged
    {
        private string _nombres;
        public string Nombres
        {
            get
            {
                return _nombres;
            }
            set
            {
                _nombres = value;
                // Reports NombreCompleto, not Nombres, because the full name is the derived value.
                // A view bound to Nombres itself is not told of the change.
                NotifyPropertyChanged("NombreCompleto");
            }
        }

        private string _apellidoPaterno;
        public string ApellidoPaterno
        {
            get
            {
                return _apellidoPaterno;
            }
            set
            {
                _apellidoPaterno = value;
                NotifyPropertyChanged("NombreCompleto");
            }
        }

        private string _apellidoMaterno;
        public string ApellidoMaterno
        {
            get
            {
                return _apellidoMaterno;
            }
            set
            {
                _apellidoMaterno = value;
                NotifyPropertyChanged("NombreCompleto");
            }
        }

        public string NombreCompleto
        {
            // Null parts turn into empty text, so the result is never null.
            get => Nombres + " " + ApellidoPaterno + " " + ApellidoMaterno;
        }
        public string Direccion { get; set; }
        public string Correo { get; set; }
        public string FotoUri { get; set; }
        public byte[] Foto { get; set; }
        public string CountryCode { get; set; }
        public string AreaCode { get; set; }
        public string TelefonoMovil { get; set; }
        public string TelefonoContacto { get; set; }
        public DateTime FechaNacimiento { get; set; }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With CallerMemberName, a call without an argument would report the calling property;
        /// every caller here passes NombreCompleto explicitly. The null check skips raising when
        /// nothing is subscribed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
