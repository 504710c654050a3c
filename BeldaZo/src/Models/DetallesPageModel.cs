/*
 * Fetches one DetallesPage for a property id through a ModelBase on "DetallesApi" and returns the
 * wrapped result as it was received.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    class DetallesPageModel
    {
        const string ApiControllerName = "DetallesApi";
        public async Task<RootObject<DetallesPage>> GetAsync(long idInmueble)
        {
            ModelBase<DetallesPage> api = new ModelBase<DetallesPage>(ApiControllerName, 256000L);
            // The id goes in under the key "idInmueble", which is the only parameter passed to
            // GetAsync.
            Dictionary<string, object> parametros = new Dictionary<string, object>
            {
                { "idInmueble", idInmueble }
            };

            RootObject<DetallesPage> data = await api.GetAsync(parametros);

            return data;
        }
    }
}
