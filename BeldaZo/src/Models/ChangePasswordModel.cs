/*
 * Sends a new password through a ModelBase built on the "ChangePasswordApi" name and returns its
 * wrapped boolean result.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    class ChangePasswordModel
    {
        const string ApiControllerName = "ChangePasswordApi";

        public async Task<RootObject<bool>> PostAsync(string password)
        {
            ModelBase<bool> api = new ModelBase<bool>(ApiControllerName, 256000L);
            var parameters = new Dictionary<string, object>
            {
                { "password", password }
            };

            // The password goes only in the parameter dictionary, and the first argument is null.
            return await api.PostAsync(null, parameters);
        }
    }
}
