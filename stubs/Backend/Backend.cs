// Stands in for the utility's servers that DALSALIN.MAUI calls: the micro APIs (sign-in, profile,
// accounts, billing, payment arrangements, outages, start / stop / move service, preferences),
// the content service (Sitecore REST), the app-support JSON, the address search, the payment
// pages and the statement PDFs. An ASP.NET Core minimal API on 127.0.0.1 serving the paths that
// GlobalSetting composes from a base pointing here, with in-memory state seeded from data.json.
// Run alone: dotnet run --project stubs/Backend [port]
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.IdentityModel.Tokens;

namespace DALSALIN.Backend;

public sealed class Backend : IAsyncDisposable
{
    public WebApplication App { get; private init; }
    public Uri BaseAddress { get; private init; }
    public Store Store { get; private init; }
    public string ApiKey => Store.ApiKey;

    /// <summary>Starts the server on 127.0.0.1 (port 0 picks a free one).</summary>
    public static async Task<Backend> StartAsync(int port = 0)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = typeof(Backend).Assembly.GetName().Name, ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, port));
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        // Member names as written; nulls left out, since the app's DTOs read some dates as non-nullable.
        builder.Services.ConfigureHttpJsonOptions(o =>
        {
            o.SerializerOptions.PropertyNamingPolicy = null;
            o.SerializerOptions.DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull;
        });
        var app = builder.Build();
        var store = new Store();
        // One request at a time: the state is plain JSON.
        var gate = new SemaphoreSlim(1);
        app.Use(async (c, next) => { await gate.WaitAsync(); try { await next(); } finally { gate.Release(); } });
        Api.Map(app, store);
        await app.StartAsync();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return new Backend { App = app, Store = store, BaseAddress = new Uri(address) };
    }

    public static async Task Main(string[] args)
    {
        await using var backend = await StartAsync(args.Length > 0 ? int.Parse(args[0]) : 5080);
        Console.WriteLine($"Backend stand-in listening on {backend.BaseAddress} (x-api-key: {backend.ApiKey})");
        await backend.App.WaitForShutdownAsync();
    }

    public async ValueTask DisposeAsync()
    {
        await App.StopAsync();
        await App.DisposeAsync();
    }
}

/// <summary>The servers' state: data.json with its dates moved so that its "asOf" day is today.</summary>
public sealed class Store
{
    public const int TokenLifetime = 3600;
    public static readonly JsonNodeOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };
    readonly SymmetricSecurityKey signingKey = new(RandomNumberGenerator.GetBytes(32));
    public readonly JsonObject Data;
    public readonly Dictionary<string, string> RefreshTokens = new();
    public readonly Dictionary<string, JsonObject> PaymentTokens = new();
    public readonly HashSet<string> Sessions = new();
    /// <summary>Mail and texts the servers would send (usernames, reset links, confirmations).</summary>
    public readonly List<string> Outbox = new();
    long nextId = 1;

    public Store()
    {
        using var stream = typeof(Store).Assembly.GetManifestResourceStream("data.json");
        Data = JsonNode.Parse(stream, CaseInsensitive).AsObject();
        ShiftDates(Data, DateTime.Today - DateTime.Parse((string)Data["asOf"], CultureInfo.InvariantCulture));
    }

    public string ApiKey => (string)Data["apiKey"];
    public IEnumerable<JsonObject> All(string list) => Data[list].AsArray().Select(n => n.AsObject());
    public JsonArray List(string name) => (Data[name] ??= new JsonArray()).AsArray();
    public JsonObject Customer(string bp) => All("customers").FirstOrDefault(c => J.S(c["bpId"]) == bp);
    public JsonObject Account(string ca) => All("accounts").FirstOrDefault(a => J.S(a["ContractAccountId"]) == ca?.Trim());
    public JsonObject Premise(long id) => All("premises").FirstOrDefault(p => (long)J.D(p["PremiseId"]) == id);
    public JsonObject PremiseOfDevice(long dl) => All("premises").FirstOrDefault(p => (long)J.D(p["deviceLocationId"]) == dl);
    public IEnumerable<JsonObject> AccountsOf(JsonObject customer) => All("accounts").Where(a => J.S(a["bpId"]) == J.S(customer["bpId"]));
    public long NextId(long floor) => floor + nextId++;

    public void Send(string to, string text) => Outbox.Add($"{to}: {text}");

    public object SignIn(JsonObject c)
    {
        var refresh = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        RefreshTokens[refresh] = J.S(c["bpId"]);
        return Tokens(c, refresh);
    }

    public object Tokens(JsonObject c, string refresh) => new
    {
        jwtAccessToken = Issue(c),
        idToken = Issue(c),
        refreshToken = refresh,
        expiresIn = TokenLifetime,
        requiresEmailVerification = !J.B(c["emailVerified"]),
        requiresSecurityQuestion = J.A(c["securityAnswers"]).Count == 0
    };

    string Issue(JsonObject c) => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("dalsalin-backend", "dalsalin-app",
        [new Claim("custom:bp", J.S(c["bpId"])), new Claim("username", J.S(c["userName"]) ?? ""), new Claim("email", J.S(c["email"]) ?? "")],
        DateTime.UtcNow, DateTime.UtcNow.AddSeconds(TokenLifetime), new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256)));

    /// <summary>The customer a valid access token was issued to, or null.</summary>
    public JsonObject UserOf(string jwt)
    {
        try
        {
            new JwtSecurityTokenHandler().ValidateToken(jwt, new TokenValidationParameters
            {
                IssuerSigningKey = signingKey, ValidIssuer = "dalsalin-backend", ValidAudience = "dalsalin-app", ClockSkew = TimeSpan.FromSeconds(5)
            }, out var token);
            return Customer(((JwtSecurityToken)token).Claims.First(c => c.Type == "custom:bp").Value);
        }
        catch (Exception)
        {
            return null;
        }
    }

    static void ShiftDates(JsonNode node, TimeSpan shift)
    {
        if (node is JsonObject o)
            foreach (var key in o.Select(p => p.Key).ToList()) Shift(o[key], v => o[key] = v, shift);
        else if (node is JsonArray a)
            for (int i = 0; i < a.Count; i++) { var j = i; Shift(a[i], v => a[j] = v, shift); }
    }

    static void Shift(JsonNode n, Action<string> set, TimeSpan shift)
    {
        if (n is JsonValue v && v.TryGetValue(out string s) && Regex.IsMatch(s, @"^\d{4}-\d{2}-\d{2}(T\d{2}:\d{2}:\d{2})?$"))
            set((DateTime.Parse(s, CultureInfo.InvariantCulture) + shift).ToString(s.Length > 10 ? J.TimeFormat : J.DateFormat, CultureInfo.InvariantCulture));
        else
            ShiftDates(n, shift);
    }
}

/// <summary>A call as a handler sees it: the body (member names read case-insensitively), the
/// signed-in customer, and the route and query values.</summary>
public sealed class Req
{
    public HttpContext Http { get; init; }
    public JsonNode Body { get; init; }
    public JsonObject User { get; init; }
    public string this[string name] => Http.GetRouteValue(name)?.ToString() ?? (Http.Request.Query.TryGetValue(name, out var q) ? q.ToString() : null);
    public string Host => $"{Http.Request.Scheme}://{Http.Request.Host}";
}

/// <summary>Reading and writing the JSON state.</summary>
public static class J
{
    public const string DateFormat = "yyyy-MM-dd", TimeFormat = "yyyy-MM-ddTHH:mm:ss";
    public static string S(JsonNode n) => n is null ? null : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
    public static decimal D(JsonNode n) => decimal.TryParse(S(n), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    public static bool B(JsonNode n) => n is not null && (n.GetValueKind() == JsonValueKind.True || bool.TryParse(S(n), out var b) && b);
    public static DateTime? T(JsonNode n) => DateTime.TryParse(S(n), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
    public static JsonArray A(JsonNode n) => n as JsonArray ?? new JsonArray();
    public static string Day(DateTime d) => d.ToString(DateFormat, CultureInfo.InvariantCulture);
    public static string Time(DateTime d) => d.ToString(TimeFormat, CultureInfo.InvariantCulture);
    public static string Money(decimal d) => d.ToString("0.00", CultureInfo.InvariantCulture);
    public static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>A one-page PDF with the given lines of text.</summary>
    public static byte[] Pdf(params string[] lines)
    {
        var text = new StringBuilder("BT /F1 12 Tf 50 760 Td 18 TL");
        foreach (var line in lines)
            text.Append(" (").Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*");
        text.Append(" ET");
        string[] objects =
        [
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            $"<< /Length {text.Length} >>\nstream\n{text}\nendstream"
        ];
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}

public static partial class Api
{
    public static void Map(WebApplication app, Store s)
    {
        MapCustomer(app, s);
        MapAccounts(app, s);
        MapOutagesAndService(app, s);
        MapWeb(app, s);
    }

    /// <summary>A micro API call: x-api-key always; a signed-in customer unless open.</summary>
    static void On(WebApplication app, Store s, string verb, string path, Func<Req, IResult> handler, bool open = false) =>
        app.MapMethods(path, [verb], async (HttpContext c) =>
        {
            if (c.Request.Headers["x-api-key"] != s.ApiKey)
                return Fail(403, "Missing or wrong API key.");
            var auth = c.Request.Headers.Authorization.ToString();
            var user = s.UserOf(auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth[7..] : auth);
            if (user is null && !open)
                return Fail(401, "Please sign in.");
            var text = await new StreamReader(c.Request.Body).ReadToEndAsync();
            JsonNode body;
            try
            {
                body = text.Length > 0 ? JsonNode.Parse(text, Store.CaseInsensitive) : null;
            }
            catch (JsonException)
            {
                return Fail(400, "The request body is not JSON.");
            }
            return handler(new Req { Http = c, Body = body, User = user });
        });

    /// <summary>A call on one of the signed-in customer's accounts, named by the route value "ca".</summary>
    static void OnAccount(WebApplication app, Store s, string verb, string path, Func<Req, JsonObject, IResult> handler) =>
        On(app, s, verb, path, r => Owned(s, r, r["ca"]) is { } a ? handler(r, a) : Fail(404, "We couldn't find that account."));

    static JsonObject Owned(Store s, Req r, string ca) => s.Account(ca) is { } a && J.S(a["bpId"]) == J.S(r.User["bpId"]) ? a : null;

    static IResult Ok(object o) => Results.Json(o);
    static IResult Null() => Results.Content("null", "application/json");
    static IResult Fail(int code, string message) => Results.Json(new { Code = code, Message = message }, statusCode: code);
    static IResult Page(string title, string body) => Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1>{body}</body></html>", "text/html");
}
