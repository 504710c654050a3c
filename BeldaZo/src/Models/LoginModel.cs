/*
 * Handles the password grant and sign-out. AutenticarUsuarioAsync posts the login form to the
 * token endpoint. On success it writes the token, its expiry and the login into Settings, which
 * ModelBase later reads for the bearer header and for renewing the token. Failed HTTP requests and
 * unreadable error bodies come back as RootObject errors. LogOutAsync calls the LogOutApi
 * controller through ModelBase and then clears the token locally.
 */
using BeldaZo.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    /// <summary>
    /// The session: asks the token endpoint for a bearer token and closes the session.
    /// </summary>
    public class LoginModel
    {
        const string LogOutControllerName = "LogOutApi";

        /// <summary>
        /// On success the token, its expiry, the user type and the login are stored.
        /// </summary>
        public async Task<RootObject<int>> AutenticarUsuarioAsync(string user, string password)
        {
            // A blank TokenUri setting falls back to the VellaroTokenUri default.
            string tokenUri = string.IsNullOrWhiteSpace(Settings.TokenUri) ? Settings.VellaroTokenUri : Settings.TokenUri;
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", user ?? "" },
                { "password", password ?? "" }
            });

            try
            {
                using (var client = new HttpClient())
                {
                    HttpResponseMessage response = await client.PostAsync(tokenUri, form);
                    string json = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        TokenResult token = JsonConvert.DeserializeObject<TokenResult>(json);
                        Settings.Token = token.AccessToken;
                        Settings.FechaExpiracionToken = token.Expires;
                        Settings.TipoUser = token.TipoUser;
                        Settings.User = user;
                        Settings.Password = password;
                        return new RootObject<int>();
                    }

                    // A non-success reply is read as JSON for its error_description field. A body
                    // that is not a JSON object, or has no such field, leaves this null and gives
                    // the generic resource error instead.
                    string descripcion = null;
                    try
                    {
                        descripcion = (string)JObject.Parse(json)["error_description"];
                    }
                    catch (JsonException)
                    {
                    }
                    if (descripcion == null)
                    {
                        return ModelBase<int>.Fallo("GenericError");
                    }
                    // The server sends only one description, so the same text fills both the
                    // Spanish and the English field.
                    return new RootObject<int> { Error = true, ErrorDescription = descripcion, ErrorDescriptionEn = descripcion };
                }
            }
            catch (HttpRequestException)
            {
                // Only HttpRequestException is mapped here, to the ConnectFailure resource text.
                return ModelBase<int>.Fallo("ConnectFailure");
            }
        }

        /// <summary>
        /// Tells the server, then forgets the token and the confirmation; the user name stays so
        /// the sign-in screen shows it.
        /// </summary>
        public async Task LogOutAsync()
        {
            // 256000 is the limit, in bytes, on how much of the reply is buffered.
            ModelBase<bool> api = new ModelBase<bool>(LogOutControllerName, 256000L);
            // Confirmado is still true at this point, so ModelBase may first renew an expired
            // token before making this call. The reply is not checked; the token below is cleared
            // either way.
            await api.PostAsync(null, new Dictionary<string, object>());
            Settings.Token = string.Empty;
            // Setting Confirmado to false also stops ModelBase from renewing the token with the
            // stored login on later calls.
            Settings.Confirmado = false;
        }
    }
}
