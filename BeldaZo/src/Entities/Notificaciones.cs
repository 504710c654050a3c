using System;
using Newtonsoft.Json;

namespace BeldaZo.Entities
{
    public class Notificaciones
    {
        public long IdNotificaciones { get; set; }
        public long? UserId { get; set; }

        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public string Correo { get; set; }

        public DateTime? Fecha { get; set; }
        /// <summary>
        /// Empty when Fecha is null; HH is the 24-hour clock.
        /// </summary>
        public string Fechaa => Fecha?.ToString("dd/MM/yyyy HH:mm");

        public string Imagen { get; set; }

        /// <summary>
        /// Settable only inside this assembly and by the JSON reader; the template selector
        /// branches on it.
        /// </summary>
        [JsonProperty]
        public int Id { get; internal set; }
    }
}
