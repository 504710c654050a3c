/*
 * Posts a new account to the SignUpApi controller as JSON, where Json.NET writes the Foto bytes as
 * a base64 string, and returns the server's RootObject<int>.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    class SignUpModel
    {
        const string ApiControllerName = "SignUpApi";

        /// <summary>
        /// Returns the id of the new user.
        /// </summary>
        public async Task<RootObject<int>> PostAsync(SignUpUser user)
        {
            ModelBase<int> api = new ModelBase<int>(ApiControllerName, 256000L);
            return await api.PostAsync(user, new Dictionary<string, object>());
        }
    }
}
