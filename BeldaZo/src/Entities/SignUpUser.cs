using System;

namespace BeldaZo.Entities
{
    /// <summary>
    /// Account data posted by the sign-up screen. Foto holds the picture bytes.
    /// </summary>
    public class SignUpUser
    {
        public int IdCliente { get; set; }
        public string Nombres { get; set; }
        public string ApellidoPaterno { get; set; }
        public string ApellidoMaterno { get; set; }
        public string Correo { get; set; }
        public string Password { get; set; }
        public string TelefonoMovil { get; set; }
        public DateTime? FechaNacimiento { get; set; }
        public string Direccion { get; set; }
        public byte[] Foto { get; set; }
    }
}
