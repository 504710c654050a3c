/*
 * Reads and saves the signed-in user's profile through the PerfilApi controller. The GET returns
 * the profile; the POST sends the edited ProfileUser as JSON and returns a bool result.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    class PerfilModel
    {
        const string ApiControllerName = "PerfilApi";

        public async Task<RootObject<ProfileUser>> GetAsync()
        {
            ModelBase<ProfileUser> api = new ModelBase<ProfileUser>(ApiControllerName, 256000L);
            return await api.GetAsync(new Dictionary<string, object>());
        }

        /// <summary>
        /// The whole profile goes in the body, photo bytes included.
        /// </summary>
        public async Task<RootObject<bool>> PostAsync(ProfileUser user)
        {
            ModelBase<bool> api = new ModelBase<bool>(ApiControllerName, 256000L);
            return await api.PostAsync(user, new Dictionary<string, object>());
        }
    }
}
