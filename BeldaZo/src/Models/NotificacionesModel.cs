/*
 * Reads notifications from the NotificacionesApi controller through ModelBase, either the whole
 * list or one notification by its id, which is sent as the idNotificacion query parameter.
 */
using BeldaZo.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    class NotificacionesModel
    {
        const string ApiControllerName = "NotificacionesApi";

        public async Task<RootObject<List<Notificaciones>>> GetListAsync()
        {
            ModelBase<List<Notificaciones>> api = new ModelBase<List<Notificaciones>>(ApiControllerName, 256000L);
            // An empty dictionary gives a URL with no query string.
            var result = await api.GetAsync(new Dictionary<string, object>());
            // The view model counts the list before it reads Error, so an error reply carries an
            // empty one.
            if (result.Error)
            {
                result.Result = new List<Notificaciones>();
            }
            return result;
        }

        public async Task<RootObject<Notificaciones>> GetAsync(long idNotificacion)
        {
            ModelBase<Notificaciones> api = new ModelBase<Notificaciones>(ApiControllerName, 256000L);
            Dictionary<string, object> parametros = new Dictionary<string, object>
            {
                { "idNotificacion", idNotificacion }
            };

            // Unlike the list, an error reply here is returned as it is, without any Result filled
            // in.
            return await api.GetAsync(parametros);
        }
    }
}
