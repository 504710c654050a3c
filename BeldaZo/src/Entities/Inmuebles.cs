/*
 * List-item model for a property: id, name, image, category and a numeric status whose Estado
 * property gives a display label. It is a smaller shape of DetallesPage and carries the same
 * status table.
 */
namespace BeldaZo.Entities
{
    public class Inmuebles
    {
        public long IdInmueble { get; set; }
        public string Nombre { get; set; }
        public string Imagen { get; set; }
        public string Categoria { get; set; }
        public int IdEstatus { get; set; }
        /// <summary>
        /// Sale codes 27 to 31 and rental codes 32 to 36 map to labels. For example, 28 gives En
        /// Venta and 33 gives En Renta, while an unknown code gives an empty string.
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
    }
}
