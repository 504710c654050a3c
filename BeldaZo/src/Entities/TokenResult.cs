/*
 * Maps the JSON body of a token response onto typed properties: the access token, its expiry read
 * from the ".expires" field, and the user name, person type, company id and user type.
 */
using System;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
// ReSharper disable once InconsistentNaming
namespace BeldaZo.Entities
{
  internal class TokenResult
  {
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }

    [JsonProperty(".expires")]
    public DateTime Expires { get; set; }

    [JsonProperty("userName")]
    public string UserName { get; set; }

    [JsonProperty("tipoPersona")]
    public string TipoPersona { get; set; }

    [JsonProperty("idEmpresa")]
    public int IdEmpresa { get; set; }

    [JsonProperty("tipoUser")]
    public string TipoUser { get; set; }
  }
}
