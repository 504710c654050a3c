/*
 * Exposes app configuration as static properties: a few fixed endpoint and storage constants, and
 * many values persisted through the cross-platform settings store. Each persisted value is read
 * with a fallback default and written back on assignment. Every getter and setter goes straight to
 * CrossSettings.Current, so values survive restarts and nothing is cached here. Most keys come
 * from nameof(property), a few use literal strings, and long identifiers are stored as text and
 * parsed on read. TipoDocumento and TiposUser hold fixed codes and user-type names.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

// ReSharper disable once CheckNamespace
namespace BeldaZo.Entities
{
    public static class Settings
    {
        /// <summary>
        /// Resolved on each access rather than stored, so every read or write goes to whatever
        /// CrossSettings.Current returns at that moment.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;
        #region Constant Settings

        /// <summary>
        /// These are compiled-in values that cannot be assigned, unlike ApiUri and TokenUri below,
        /// which are persisted and start empty.
        /// </summary>
        public static string VellaroTokenUri => "http://api.example/token";
        public static string VellaroApiUri => "http://api.example/Api/";
        public static string StorageContainer => "fotos";
        public static int TiempoInicioRuta => 180;
        #endregion

        #region Setting Keys
        /// <summary>
        /// The key string is kept separate from the property name, so renaming GooglePlacesApiKey
        /// still reaches previously saved values.
        /// </summary>
        private const string GooglePlacesApiKeyKey = "GooglePlacesApiKey";
        #endregion

        public static string GooglePlacesApiKey
        {
            get => AppSettings.GetValueOrDefault(GooglePlacesApiKeyKey, "", null);
            set => AppSettings.AddOrUpdateValue(GooglePlacesApiKeyKey, value, null);
        }

        public static string ApiUri
        {
            // Keys built with nameof equal the property name, so renaming such a property changes
            // the key, and values saved under the old name are no longer read.
            get => AppSettings.GetValueOrDefault(nameof(ApiUri), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(ApiUri), value, null);
        }

        /// <summary>
        /// The blob storage account that BlobStorageService uploads to.
        /// </summary>
        public static string StorageConnection
        {
            // With nothing saved, this falls back to the built-in connection string rather than an
            // empty one; a stored value replaces it entirely.
            get => AppSettings.GetValueOrDefault(nameof(StorageConnection), "DefaultEndpointsProtocol=https;AccountName=<storage-account>;AccountKey=<storage-account-key>;EndpointSuffix=core.windows.net", null);
            set => AppSettings.AddOrUpdateValue(nameof(StorageConnection), value, null);
        }

        public static string TokenUri
        {
            get => AppSettings.GetValueOrDefault(nameof(TokenUri), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(TokenUri), value, null);
        }

        public static int IdCliente
        {
            // Reads 0 until a client id is saved, so 0 serves as "not set".
            get => AppSettings.GetValueOrDefault(nameof(IdCliente), 0, null);
            set => AppSettings.AddOrUpdateValue(nameof(IdCliente), value, null);
        }

        public static string Culture
        {
            // Defaults to "es" when nothing is stored.
            get => AppSettings.GetValueOrDefault(nameof(Culture), "es", null);
            set => AppSettings.AddOrUpdateValue(nameof(Culture), value, null);
        }

        public static int Notificaciones
        {
            get => AppSettings.GetValueOrDefault(nameof(Notificaciones), 0, null);
            set => AppSettings.AddOrUpdateValue(nameof(Notificaciones), value, null);
        }

        public static DateTime FechaExpiracionToken
        {
            // The default is evaluated on every read, so with nothing stored the expiry always
            // equals the current moment.
            get => AppSettings.GetValueOrDefault(nameof(FechaExpiracionToken), DateTime.Now, null);
            set => AppSettings.AddOrUpdateValue(nameof(FechaExpiracionToken), value, null);
        }

        public static bool Registrado
        {
            // This flag and Confirmado both read false until explicitly saved.
            get => AppSettings.GetValueOrDefault(nameof(Registrado), false, null);
            set => AppSettings.AddOrUpdateValue(nameof(Registrado), value, null);
        }

        public static bool Confirmado
        {
            get => AppSettings.GetValueOrDefault(nameof(Confirmado), false, null);
            set => AppSettings.AddOrUpdateValue(nameof(Confirmado), value, null);
        }

        public static string User
        {
            get => AppSettings.GetValueOrDefault(nameof(User), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(User), value, null);
        }

        public static string Password
        {
            get => AppSettings.GetValueOrDefault(nameof(Password), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(Password), value, null);
        }

        public static int IdInmueble
        {
            get => AppSettings.GetValueOrDefault(nameof(IdInmueble), 0, null);
            set => AppSettings.AddOrUpdateValue(nameof(IdInmueble), value, null);
        }

        public static string Token
        {
            get => AppSettings.GetValueOrDefault(nameof(Token), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(Token), value, null);
        }

        public static bool ObtenerUbicacion
        {
            get => AppSettings.GetValueOrDefault(nameof(ObtenerUbicacion), false, null);
            set => AppSettings.AddOrUpdateValue(nameof(ObtenerUbicacion), value, null);
        }

        public static string TipoUser
        {
            get => AppSettings.GetValueOrDefault(nameof(TipoUser), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(TipoUser), value, null);
        }

        public static string NotificationParameters
        {
            get => AppSettings.GetValueOrDefault(nameof(NotificationParameters), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(NotificationParameters), value, null);
        }

        public static string NotificationPageToOpen
        {
            get => AppSettings.GetValueOrDefault(nameof(NotificationPageToOpen), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(NotificationPageToOpen), value, null);
        }

        public static double RadioUbicacion
        {
            // Defaults to 2 when unset and is stored as a double.
            get => AppSettings.GetValueOrDefault(nameof(RadioUbicacion), 2d, null);
            set => AppSettings.AddOrUpdateValue(nameof(RadioUbicacion), value, null);
        }

        public static int DistanceAccuracy
        {
            // Uses a literal key instead of nameof, as do MinTime, Platform and RegistrationId;
            // the text matches the property name, so both styles reach the same entry.
            get => AppSettings.GetValueOrDefault("DistanceAccuracy", 15, null);
            set => AppSettings.AddOrUpdateValue("DistanceAccuracy", value, null);
        }

        public static int MinTime
        {
            get => AppSettings.GetValueOrDefault("MinTime", 3000, null);
            set => AppSettings.AddOrUpdateValue("MinTime", value, null);
        }

        public static int Platform
        {
            // Reads 1 when nothing has been stored.
            get => AppSettings.GetValueOrDefault("Platform", 1, null);
            set => AppSettings.AddOrUpdateValue("Platform", value, null);
        }

        public static string RegistrationId
        {
            get => AppSettings.GetValueOrDefault("RegistrationId", "", null);
            set => AppSettings.AddOrUpdateValue("RegistrationId", value, null);
        }

        public static string DeviceId
        {
            get => AppSettings.GetValueOrDefault(nameof(DeviceId), "", null);
            set => AppSettings.AddOrUpdateValue(nameof(DeviceId), value, null);
        }

        public static double Latitud
        {
            get => AppSettings.GetValueOrDefault(nameof(Latitud), Convert.ToDouble(0), null);
            set => AppSettings.AddOrUpdateValue(nameof(Latitud), value, null);
        }

        public static double Longitud
        {
            get => AppSettings.GetValueOrDefault(nameof(Longitud), Convert.ToDouble(0), null);
            set => AppSettings.AddOrUpdateValue(nameof(Longitud), value, null);
        }

        //id RUTADIA (no ruta)
        public static long IdRutaDia
        {
            // Stored as text: value.ToString() on write, Convert.ToInt64 on read. The default "0"
            // yields 0, while stored text that is not a whole number, e.g. "abc", makes the read
            // throw FormatException.
            get => Convert.ToInt64(AppSettings.GetValueOrDefault(nameof(IdRutaDia), "0", null));
            set => AppSettings.AddOrUpdateValue(nameof(IdRutaDia), value.ToString(), null);
        }

        public static string RutaDiaFecha
        {
            // With nothing stored, returns today's date as two-digit day, two-digit month and
            // four-digit year, computed afresh on each read.
            get => AppSettings.GetValueOrDefault(nameof(RutaDiaFecha), DateTime.Now.ToString("dd/MM/yyyy"), null);
            set => AppSettings.AddOrUpdateValue(nameof(RutaDiaFecha), value, null);
        }

        public static int EstatusRuta
        {
            get => AppSettings.GetValueOrDefault(nameof(EstatusRuta), 0, null);
            set => AppSettings.AddOrUpdateValue(nameof(EstatusRuta), value, null);
        }

        public static long IdRutaDiaPunto
        {
            // Uses the same text round-trip as IdRutaDia and defaults to 0.
            get => Convert.ToInt64(AppSettings.GetValueOrDefault(nameof(IdRutaDiaPunto), "0", null));
            set => AppSettings.AddOrUpdateValue(nameof(IdRutaDiaPunto), value.ToString(), null);
        }
    }

    // ReSharper disable once InconsistentNaming
    internal class TipoDocumento
    {
        /// <summary>
        /// Numeric document-type codes, visible only inside this assembly.
        /// </summary>
        public const int Documento = 52;
        public const int Imagen = 53;
        public const int Video = 54;
    }

    // ReSharper disable once InconsistentNaming
    public class TiposUser
    {
        /// <summary>
        /// Text values naming the two user types, of the same string type as the stored TipoUser
        /// setting.
        /// </summary>
        public const string Agente = "Agente";
        public const string Propietario = "Propietario";
    }
}
