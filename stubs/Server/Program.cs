// Stand-in for the three servers that the app calls, which cannot be had here: the login server
// (v1/Auth/GetEndpoint), the API server whose URL the login answer hands out (api/User, api/Bale), and
// the REST server of HttpHelper (api/belbeza, api/Login). It listens where --urls says, and answers
// from data.json beside it, only what matches the credentials, headers, body and query sent.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var users = data["users"].AsArray();
var databases = data["databases"].AsArray();
var app = WebApplication.Create(args);

// the user whose login id and password (passwordField) the Basic credentials carry
JsonNode Caller(HttpRequest request, string passwordField)
{
    if (!AuthenticationHeaderValue.TryParse(request.Headers.Authorization, out var auth) || auth.Scheme != "Basic") return null;
    string[] pair;
    try { pair = Encoding.ASCII.GetString(Convert.FromBase64String(auth.Parameter ?? "")).Split(':', 2); }
    catch (FormatException) { return null; }
    return pair.Length < 2 ? null : users.FirstOrDefault(u => (string)u["loginId"] == pair[0] && (string)u[passwordField] == pair[1]);
}

JsonArray Rows(IEnumerable<JsonNode> sources, Func<string, bool> tagWanted) =>
    new JsonArray(sources.SelectMany(db => db["bales"].AsArray()).Where(r => tagWanted((string)r["bd_ebid"])).Select(r => r.DeepClone()).ToArray());

app.MapGet("/v1/Auth/GetEndpoint", (HttpRequest request) =>
{
    var user = Caller(request, "password");
    if (user == null || string.IsNullOrEmpty(request.Headers["Belbeza-HardwareID"])) return Results.Unauthorized();
    return Results.Json(new JsonObject
    {
        ["status"] = "success",
        ["apiURL"] = $"{request.Scheme}://{request.Host}/api/",
        ["apiPassword"] = (string)user["apiPassword"],
        ["prefixes"] = data["prefixes"].DeepClone(),
    });
});

app.MapGet("/api/User/GetDatabases", (HttpRequest request) =>
{
    if (Caller(request, "apiPassword") == null)
        return Results.Json(new JsonObject { ["status"] = "failed", ["message"] = "API credentials not accepted" }, statusCode: 401);
    var list = new JsonArray(databases.Select(db => (JsonNode)new JsonObject { ["code"] = (string)db["code"], ["name"] = (string)db["name"] }).ToArray());
    return Results.Json(new JsonObject { ["status"] = "success", ["list"] = list });
});

app.MapPost("/api/Bale/GetBales", async (HttpRequest request) =>
{
    if (Caller(request, "apiPassword") == null) return Results.Unauthorized();
    var database = databases.FirstOrDefault(db => (string)db["code"] == request.Headers["Belbeza-Database"]);
    if (database == null) return Results.BadRequest();
    var tagIds = (await JsonNode.ParseAsync(request.Body))?["list"]?.AsArray().Select(t => (string)t).ToHashSet() ?? [];
    var rows = Rows([database], tagIds.Contains);
    return rows.Count == 0 ? Results.NotFound() : Results.Json(new JsonObject { ["list"] = rows });
});

app.MapGet("/api/belbeza/GetEGData", (string AuthToken, string eBaleID, string hardwardID) =>
{
    if (!users.Any(u => (string)u["authToken"] == AuthToken) || string.IsNullOrEmpty(hardwardID)) return Results.Unauthorized();
    return Results.Json(new JsonObject { ["list"] = Rows(databases, tag => tag == eBaleID) });
});

app.MapGet("/api/Login/GetLoginGridListAJS/", (HttpRequest request) =>
{
    if (!request.Query.ContainsKey("AuthToken")) return Results.Unauthorized();
    var results = new JsonArray(users.Select(u => (JsonNode)new JsonObject
    {
        ["recNo"] = (int)u["recNo"], ["userName"] = (string)u["loginId"], ["authToken"] = (string)u["authToken"],
    }).ToArray());
    return Results.Json(new JsonObject { ["results"] = results });
});

app.Run();
