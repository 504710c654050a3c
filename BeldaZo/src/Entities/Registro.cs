/*
 * Holds shapes read from JSON: a registration record whose Estado picks Spanish or English text by
 * the current UI language, and RootObject envelopes carrying an error flag, bilingual error text,
 * paging counts and, in the generic form, a typed Result.
 */
using System;
using Newtonsoft.Json;
using Plugin.Multilingual;

// ReSharper disable once CheckNamespace
// ReSharper disable once InconsistentNaming
namespace BeldaZo.Entities
{
    public class Registro
    {
        private string _estado;
        public long UserId { set; get; }
        public DateTime FechaExpiraCodigo { set; get; }
        public string Nombre { set; get; }
        public string Foto { set; get; }

        public string Estado
        {
            // The stored value comes back only when the current culture's two-letter code is "es";
            // any other language, e.g. "fr", gets EstadoEn, even when that is null.
            get => CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName == "es" ? _estado : EstadoEn;
            set => _estado = value;
        }

        public string EstadoEn { set; get; }

        public int IdEvento { set; get; }
    }

    // ReSharper disable once CheckNamespace
    // ReSharper disable once InconsistentNaming
    public class RootObject<T> : RootObject
    {
        [JsonProperty("Result")]
        public T Result { get; set; }
    }

    // ReSharper disable once CheckNamespace
    // ReSharper disable once InconsistentNaming
    public class RootObject
    {
        [JsonProperty("Error")]
        public bool Error { get; set; }

        [JsonProperty("ErrorDescription")]
        public string ErrorDescription { get; set; }

        [JsonProperty("ErrorDescriptionEn")]
        public string ErrorDescriptionEn { get; set; }

        [JsonProperty("TotalCount")]
        public int TotalCount { get; set; }

        [JsonProperty("TotalPages")]
        public int TotalPages { get; set; }
    }
}
