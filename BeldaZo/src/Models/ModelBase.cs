/*
 * Sends one request to a controller of the REST API and turns every handled outcome into a
 * RootObject<T>. GetAsync and PostAsync only choose the HTTP method. SendAsync renews the token
 * through LoginModel when needed and builds the URL from the API base, the controller name and an
 * escaped query string. It then adds the bearer token and the JSON body and deserializes the
 * reply. Failed requests and unreadable replies become errors built by Fallo from the Spanish and
 * English resource texts.
 */
using BeldaZo.Entities;
using BeldaZo.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    /// <summary>
    /// REST client of one API controller. Every reply comes back as a RootObject, errors included.
    /// </summary>
    public class ModelBase<T>
    {
        readonly string _controllerName;
        /// <summary>
        /// The upper limit, in bytes, on how much of a reply HttpClient buffers; every model here
        /// passes 256000.
        /// </summary>
        readonly long _maxResponseContentBufferSize;

        public ModelBase(string controllerName, long maxResponseContentBufferSize)
        {
            _controllerName = controllerName;
            _maxResponseContentBufferSize = maxResponseContentBufferSize;
        }

        public Task<RootObject<T>> GetAsync(Dictionary<string, object> parameters)
        {
            return SendAsync(HttpMethod.Get, null, parameters);
        }

        public Task<RootObject<T>> PostAsync(object body, Dictionary<string, object> parameters)
        {
            return SendAsync(HttpMethod.Post, body, parameters);
        }

        async Task<RootObject<T>> SendAsync(HttpMethod method, object body, Dictionary<string, object> parameters)
        {
            // While signed in, the token is renewed with the stored login once it is missing or
            // has expired; a signed-out user stays signed out.
            if (Settings.Confirmado && !string.IsNullOrWhiteSpace(Settings.User) && (string.IsNullOrWhiteSpace(Settings.Token) || Settings.FechaExpiracionToken <= DateTime.Now))
            {
                // The result is ignored. If renewal fails, the request still goes out with
                // whatever token Settings holds, and the server's reply decides the outcome.
                await new LoginModel().AutenticarUsuarioAsync(Settings.User, Settings.Password);
            }

            string apiUri = string.IsNullOrWhiteSpace(Settings.ApiUri) ? Settings.VellaroApiUri : Settings.ApiUri;
            // Example: {"idNotificacion", 42L} gives idNotificacion=42. Values are formatted with
            // the invariant culture, so a double 1.5 is always written as 1.5, never as 1,5. A
            // null value gives "key=". Null or empty parameters give an empty query.
            string query = string.Join("&", (parameters ?? new Dictionary<string, object>())
                .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture) ?? "")));
            // The controller name is appended directly, so ApiUri must end with a separator. For
            // example, a base ending in /api/ plus NotificacionesApi gives /api/NotificacionesApi.
            var request = new HttpRequestMessage(method, apiUri + _controllerName + (query.Length > 0 ? "?" + query : ""));
            if (!string.IsNullOrWhiteSpace(Settings.Token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Settings.Token);
            }
            if (body != null)
            {
                // A body is attached only when one is given. Posts with a null body, such as
                // LogOut and RecoverPassword, carry only the query.
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            try
            {
                using (var client = new HttpClient { MaxResponseContentBufferSize = _maxResponseContentBufferSize })
                {
                    HttpResponseMessage response = await client.SendAsync(request);
                    string json = await response.Content.ReadAsStringAsync();
                    RootObject<T> result = null;
                    try
                    {
                        // An error reply may carry a null Result, which a value type cannot take.
                        result = JsonConvert.DeserializeObject<RootObject<T>>(json, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    }
                    catch (JsonException)
                    {
                    }
                    // An empty reply deserializes to null and a non-JSON reply throws; both cases
                    // end here as the generic error.
                    if (result == null)
                    {
                        return Fallo("GenericError");
                    }
                    // A reply that parses but has a non-success status is still marked as an error
                    // and keeps the server's own descriptions. For example, a 401 with a readable
                    // body returns that body with Error set to true.
                    result.Error = result.Error || !response.IsSuccessStatusCode;
                    return result;
                }
            }
            catch (HttpRequestException)
            {
                // Only HttpRequestException is mapped to ConnectFailure; other exceptions reach
                // the caller.
                return Fallo("ConnectFailure");
            }
        }

        /// <summary>
        /// An error reply carrying the resource text of the key, in Spanish and in English.
        /// </summary>
        internal static RootObject<T> Fallo(string key)
        {
            // Reads the AppResources texts from the assembly that holds TranslateExtension. A key
            // that is missing gives null descriptions.
            var resmgr = new ResourceManager("BeldaZo.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly);
            return new RootObject<T>
            {
                Error = true,
                ErrorDescription = resmgr.GetString(key, new CultureInfo("es")),
                ErrorDescriptionEn = resmgr.GetString(key, new CultureInfo("en"))
            };
        }
    }
}
