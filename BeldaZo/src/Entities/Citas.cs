/*
 * Holds one visit appointment: the visitor's name, phone and mail, the agent, the property and its
 * address, and the visit time. Fecha and NombreCompleto are read-only texts built from the stored
 * fields for display.
 */
using System;

namespace BeldaZo.Entities
{
    class Citas
    {
        public long Id { get; set; }
        public long? IdUser { get; set; }
        public string NombreVisita { get; set; }
        public string ApellidoPaternoVisita { get; set; }
        public string ApellidoMaternoVisita { get; set; }
        public string AgenteNombre { get; set; }
        public string TelefonoVisita { get; set; }
        public DateTime FechaVisita { get; set; }
        /// <summary>
        /// HH is the 24-hour clock, so 09:30 and 21:30 print apart.
        /// </summary>
        public string Fecha => FechaVisita.ToString("dd/MM/yyyy HH:mm");
        public string CorreoVisita { get; set; }
        public string Direccion { get; set; }
        public string NombreInmueble { get; set; }
        /// <summary>
        /// Joins the three name parts with single spaces; a null part becomes empty text, so a
        /// missing maternal surname leaves a trailing space.
        /// </summary>
        public string NombreCompleto => NombreVisita  + " " + ApellidoPaternoVisita + " " + ApellidoMaternoVisita;
        public string TipoUser => Settings.TipoUser;
    }
}
