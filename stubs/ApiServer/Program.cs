// Stand-in of the app's back end (Settings.VellaroTokenUri and Settings.VellaroApiUri): an OAuth
// password-grant token endpoint and the Api controllers the app's models call, with its data in
// memory, loaded at start from a seed file (--seed PATH, default seed.json beside the program).
// Every reply is computed from that state and the request. Start it with --urls http://127.0.0.1:PORT.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.PropertyNameCaseInsensitive = true;
});
var app = builder.Build();
var seedPath = app.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(seedPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
var tokenLifetime = TimeSpan.FromMinutes(double.Parse(app.Configuration["tokenMinutes"] ?? "1440", CultureInfo.InvariantCulture));
var tokens = new Dictionary<string, (int UserId, DateTime Expires)>();
var gate = new object();

IResult Reply(object result, int totalCount = 0, int totalPages = 0, int status = 200, string es = null, string en = null)
    => Results.Json(new { Error = es != null, ErrorDescription = es, ErrorDescriptionEn = en, TotalCount = totalCount, TotalPages = totalPages, Result = result }, statusCode: status);

IResult Fail(string es, string en, int status = 200) => Reply(null, status: status, es: es, en: en);

User SignedIn(HttpRequest request)
{
    var header = request.Headers.Authorization.ToString();
    var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..] : null;
    return token != null && tokens.TryGetValue(token, out var t) && t.Expires > DateTime.UtcNow
        ? store.Users.First(u => u.Id == t.UserId) : null;
}

// Runs the controller for the signed-in user, or answers 401.
IResult WithUser(HttpRequest request, Func<User, IResult> controller)
{
    lock (gate)
    {
        var user = SignedIn(request);
        return user == null
            ? Fail("La sesión no es válida o ha expirado.", "The session is not valid or has expired.", 401)
            : controller(user);
    }
}

object Perfil(User u, HttpRequest request) => new
{
    u.Nombres, u.ApellidoPaterno, u.ApellidoMaterno, u.Direccion, u.Correo, u.CountryCode, u.AreaCode,
    u.TelefonoMovil, u.TelefonoContacto, u.FechaNacimiento,
    FotoUri = u.Foto == null ? u.FotoUri : $"{request.Scheme}://{request.Host}/Fotos/{u.Id}?v={u.FotoVersion}"
};

app.MapPost("/token", (HttpRequest request) =>
{
    var form = request.Form;
    lock (gate)
    {
        if (form["grant_type"] != "password")
            return Results.Json(new { error = "unsupported_grant_type", error_description = "El tipo de autorización no es compatible." }, statusCode: 400);
        var user = store.Users.FirstOrDefault(u => string.Equals(u.Correo, form["username"], StringComparison.OrdinalIgnoreCase) && u.Password == form["password"]);
        if (user == null)
            return Results.Json(new { error = "invalid_grant", error_description = "El usuario o la contraseña son incorrectos." }, statusCode: 400);
        var token = Guid.NewGuid().ToString("N");
        var issued = DateTime.UtcNow;
        tokens[token] = (user.Id, issued + tokenLifetime);
        var reply = new JsonObject
        {
            ["access_token"] = token,
            ["token_type"] = "bearer",
            ["expires_in"] = (int)tokenLifetime.TotalSeconds,
            ["userName"] = user.Correo,
            ["tipoUser"] = user.TipoUser,
            ["tipoPersona"] = user.TipoPersona,
            ["idEmpresa"] = user.IdEmpresa,
            [".issued"] = issued.ToString("r"),
            [".expires"] = (issued + tokenLifetime).ToString("r")
        };
        return Results.Content(reply.ToJsonString(), "application/json");
    }
});

app.MapGet("/Api/InmuebleApi", (HttpRequest request, string categoria) => WithUser(request, user =>
    Reply(store.Inmuebles.Where(i => i.Categoria == categoria)
        .Select(i => new { i.IdInmueble, i.Nombre, i.Imagen, i.Categoria, i.IdEstatus }).ToList())));

app.MapGet("/Api/DetallesApi", (HttpRequest request, long idInmueble) => WithUser(request, user =>
    store.Inmuebles.FirstOrDefault(i => i.IdInmueble == idInmueble) is Inmueble i
        ? Reply(i)
        : Fail("El inmueble no existe.", "The property does not exist.")));

app.MapGet("/Api/CitassApi", (HttpRequest request) => WithUser(request, user =>
    Reply(store.Citas.Where(c => c.IdUser == user.Id).OrderBy(c => c.FechaVisita).ToList())));

app.MapGet("/Api/NotificacionesApi", (HttpRequest request, long? idNotificacion, int? pagina) => WithUser(request, user =>
{
    var mine = store.Notificaciones.Where(n => n.UserId == user.Id).OrderByDescending(n => n.Fecha).ToList();
    if (idNotificacion != null)
        return mine.FirstOrDefault(n => n.IdNotificaciones == idNotificacion) is Notificacion n
            ? Reply(n)
            : Fail("La notificación no existe.", "The notification does not exist.");
    const int size = 10;
    var page = Math.Max(pagina ?? 1, 1);
    return Reply(mine.Skip((page - 1) * size).Take(size).ToList(), mine.Count, (mine.Count + size - 1) / size);
}));

app.MapGet("/Api/PerfilApi", (HttpRequest request) => WithUser(request, user => Reply(Perfil(user, request))));

app.MapPost("/Api/PerfilApi", (HttpRequest request, User perfil) => WithUser(request, user =>
{
    user.Nombres = perfil.Nombres;
    user.ApellidoPaterno = perfil.ApellidoPaterno;
    user.ApellidoMaterno = perfil.ApellidoMaterno;
    user.Direccion = perfil.Direccion;
    user.TelefonoMovil = perfil.TelefonoMovil;
    user.TelefonoContacto = perfil.TelefonoContacto;
    user.CountryCode = perfil.CountryCode;
    user.AreaCode = perfil.AreaCode;
    user.FechaNacimiento = perfil.FechaNacimiento;
    if (perfil.Foto is { Length: > 0 })
    {
        user.Foto = perfil.Foto;
        user.FotoVersion++;
    }
    return Reply(true);
}));

app.MapGet("/Fotos/{id:int}", (int id) =>
{
    lock (gate)
    {
        var foto = store.Users.FirstOrDefault(u => u.Id == id)?.Foto;
        if (foto == null)
            return Results.NotFound();
        return Results.Bytes(foto, foto.Length > 3 && foto[0] == 0x89 && foto[1] == (byte)'P' ? "image/png" : "image/jpeg");
    }
});

app.MapPost("/Api/SignUpApi", (User nuevo) =>
{
    lock (gate)
    {
        if (string.IsNullOrWhiteSpace(nuevo.Correo) || string.IsNullOrWhiteSpace(nuevo.Password))
            return Fail("El correo y la contraseña son obligatorios.", "The e-mail and the password are required.", 400);
        if (store.Users.Any(u => string.Equals(u.Correo, nuevo.Correo, StringComparison.OrdinalIgnoreCase)))
            return Fail("Ya existe una cuenta con ese correo.", "An account with that e-mail already exists.");
        nuevo.Id = store.Users.Max(u => u.Id) + 1;
        nuevo.TipoUser = "Propietario";
        nuevo.TipoPersona = "Fisica";
        nuevo.FotoVersion = nuevo.Foto == null ? 0 : 1;
        store.Users.Add(nuevo);
        return Reply(nuevo.Id);
    }
});

app.MapPost("/Api/RecoverPasswordApi", (string correo, ILogger<Store> log) =>
{
    lock (gate)
    {
        var user = store.Users.FirstOrDefault(u => string.Equals(u.Correo, correo, StringComparison.OrdinalIgnoreCase));
        if (user == null)
            return Fail("No existe una cuenta con ese correo.", "There is no account with that e-mail.");
        log.LogInformation("Mail to {Correo}: instructions to recover the password", user.Correo);
        return Reply(true);
    }
});

app.MapPost("/Api/ChangePasswordApi", (HttpRequest request, string password) => WithUser(request, user =>
{
    if (string.IsNullOrWhiteSpace(password))
        return Fail("La contraseña es obligatoria.", "The password is required.", 400);
    user.Password = password;
    return Reply(true);
}));

app.MapPost("/Api/LogOutApi", (HttpRequest request) => WithUser(request, user =>
{
    tokens.Remove(request.Headers.Authorization.ToString()[7..]);
    return Reply(true);
}));

app.Run();

class Store
{
    public List<User> Users { get; set; } = new();
    public List<Inmueble> Inmuebles { get; set; } = new();
    public List<Cita> Citas { get; set; } = new();
    public List<Notificacion> Notificaciones { get; set; } = new();
}

class User
{
    public int Id { get; set; }
    public string Correo { get; set; }
    public string Password { get; set; }
    public string TipoUser { get; set; }
    public string TipoPersona { get; set; }
    public int IdEmpresa { get; set; }
    public string Nombres { get; set; }
    public string ApellidoPaterno { get; set; }
    public string ApellidoMaterno { get; set; }
    public string Direccion { get; set; }
    public string CountryCode { get; set; }
    public string AreaCode { get; set; }
    public string TelefonoMovil { get; set; }
    public string TelefonoContacto { get; set; }
    public DateTime? FechaNacimiento { get; set; }
    public string FotoUri { get; set; }
    public byte[] Foto { get; set; }
    public int FotoVersion { get; set; }
}

class Inmueble
{
    public long IdInmueble { get; set; }
    public string Nombre { get; set; }
    public string Descripcion { get; set; }
    public string Direccion { get; set; }
    public string Referencia { get; set; }
    public string Imagen { get; set; }
    public int IdEstatus { get; set; }
    public string Categoria { get; set; }
    public List<string> Imagenes { get; set; } = new();
}

class Cita
{
    public long Id { get; set; }
    public long IdUser { get; set; }
    public string NombreVisita { get; set; }
    public string ApellidoPaternoVisita { get; set; }
    public string ApellidoMaternoVisita { get; set; }
    public string AgenteNombre { get; set; }
    public string TelefonoVisita { get; set; }
    public DateTime FechaVisita { get; set; }
    public string CorreoVisita { get; set; }
    public string Direccion { get; set; }
    public string NombreInmueble { get; set; }
}

class Notificacion
{
    public long IdNotificaciones { get; set; }
    public long UserId { get; set; }
    public string Titulo { get; set; }
    public string Descripcion { get; set; }
    public string Correo { get; set; }
    public DateTime? Fecha { get; set; }
    public string Imagen { get; set; }
    public int Id { get; set; }
}
