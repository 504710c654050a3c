/*
 * Fixed integer codes 214 to 217 for route states, so callers compare against names instead of
 * bare numbers.
 */
namespace BeldaZo.Entities
{
    public class EstatusRuta
	{
        public const int Programado = 214;
        public const int Iniciado = 215;
        public const int Terminado = 216;
        public const int Cancelado = 217;
	}
}
