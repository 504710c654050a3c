/*
 * Fetches the Citas list through a ModelBase built on the "CitassApi" name and returns the wrapped
 * result unchanged.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    class CitasModel
    {
        const string ApiControllerName = "CitassApi";

        public async Task<RootObject<List<Citas>>> GetListAsync()
        {
            ModelBase<List<Citas>> api = new ModelBase<List<Citas>>(ApiControllerName, 256000L);
            // This dictionary stays empty, so no parameter values are supplied.
            Dictionary<string, object> parametros = new Dictionary<string, object>();

            RootObject<List<Citas>> data = await api.GetAsync(parametros);

            return data;
        }
    }
}
