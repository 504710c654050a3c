/*
 * Carries what a property detail view shows: name, description, address, reference, category, a
 * main image plus a list of images, and a numeric status that Estado turns into a Spanish label.
 * The same code-to-label table appears in Inmuebles.
 */
using System.Collections.Generic;

namespace BeldaZo.Entities
{
    class DetallesPage
    {
        public long IdInmueble { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Direccion { get; set; }
        public string Referencia { get; set; }
        public string Imagen { get; set; }
        public int IdEstatus { get; set; }
        /// <summary>
        /// Codes 27 to 31 are the sale states and 32 to 36 the rental states. Pendiente, Apartado
        /// and Cancelado appear in both ranges, so the label alone does not tell a sale from a
        /// rental. Any other code, including the default 0, gives an empty string rather than
        /// throwing.
        /// </summary>
        public string Estado
        {
            get
            {
                switch (IdEstatus)
                {
                    // Estatus de ventas.
                    case 27:
                        return "Pendiente";
                    case 28:
                        return "En Venta";
                    case 29:
                        return "Apartado";
                    case 30:
                        return "Vendido";
                    case 31:
                        return "Cancelado";

                    // ************************************************
                    //      Estatus de rentas
                    // ************************************************
                    case 32:
                        return "Pendiente";
                    case 33:
                        return "En Renta";
                    case 34:
                        return "Apartado";
                    case 35:
                        return "Rentado";
                    case 36:
                        return "Cancelado";

                    default:
                        return "";
                }
            }
        }
        public string Categoria { get; set; }
        public List<string> Imagenes { get; set; }
    }
}
