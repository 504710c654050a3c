/*
 * Asks the RecoverPasswordApi controller to start a password recovery for an email address, sent
 * as the correo query parameter of a POST with no body.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    class RecoverPasswordModel
    {
        const string ApiControllerName = "RecoverPasswordApi";

        public async Task<RootObject<bool>> PostAsync(string correo)
        {
            ModelBase<bool> api = new ModelBase<bool>(ApiControllerName, 256000L);
            var parameters = new Dictionary<string, object>
            {
                { "correo", correo }
            };

            // A null correo is sent as an empty value, correo=.
            return await api.PostAsync(null, parameters);
        }
    }
}
