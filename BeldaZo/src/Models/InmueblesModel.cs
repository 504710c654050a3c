/*
 * Retrieves a list of Inmuebles for a given category through a ModelBase on "InmuebleApi" and
 * returns the wrapped list directly.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    public class InmueblesModel
    {
        const string ApiControllerName = "InmuebleApi";

        public async Task<RootObject<List<Inmuebles>>> GetListAsync(string categoria)
        {
            ModelBase<List<Inmuebles>> api = new ModelBase<List<Inmuebles>>(ApiControllerName, 256000L);
            // The category string is passed exactly as given, null included, under the key
            // "categoria".
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "categoria", categoria }
            };

            return await api.GetAsync(parameters);
        }
    }
}
