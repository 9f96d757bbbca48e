// Part of the in-memory stand-in of the Eclipse UI API (not the real game server): hosting, the version check and request bodies.
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace EclipseApi;

public sealed class StubOptions
{
    public string MinimumOverlayVersion { get; set; } = "0.0.0";
    public int SlayCooldownMs { get; set; } = 1_200_000;
    public bool MarketplaceEnabled { get; set; } = true;
}

public static class EclipseApiStub
{
    public static WebApplication Build(string[] args, StubOptions? options = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        options ??= new StubOptions { MinimumOverlayVersion = builder.Configuration["STUB_MINIMUM_OVERLAY_VERSION"] ?? "0.0.0" };
        var state = new StubState(options);
        builder.Services.AddSingleton(state);
        var app = builder.Build();
        app.Use(async (context, next) =>
        {
            var path = context.Request.Path.Value ?? string.Empty;
            var current = context.Request.Headers["X-Eclipse-Overlay-Version"].ToString();
            if (current.Length > 0 && (path.StartsWith("/api/", StringComparison.Ordinal) || path.StartsWith("/admin/", StringComparison.Ordinal))
                && path != "/api/v1/update-policy" && state.Policy(current) is { } policy && policy["updateRequired"] is true)
            {
                policy["ok"] = false;
                policy["code"] = "update_required";
                policy["message"] = $"This overlay version is no longer supported. Update to {policy["minimumVersion"]} or later.";
                await Results.Json(policy, Api.Json, statusCode: 426).ExecuteAsync(context);
                return;
            }
            await next(context);
        });
        PlayerRoutes.Map(app, state);
        MarketplaceRoutes.Map(app, state);
        AdminRoutes.Map(app, state);
        return app;
    }
}

internal readonly record struct Reply(int Status, object Body);

internal static class Api
{
    internal static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    internal static Reply Ok(object body) => new(200, body);

    internal static Reply Busy => Error(409, "action_in_progress", "Another game-server action is still being processed.");

    internal static Reply Error(int status, string code, string message) => new(status, new { ok = false, code, message });

    internal static void Map(WebApplication app, StubState state, string method, string path, Func<HttpContext, Body, Reply> handler) =>
        app.MapMethods(path, [method], async (HttpContext context) =>
        {
            var body = await Body.ReadAsync(context);
            Reply reply;
            string json;
            lock (state)
            {
                reply = handler(context, body);
                json = JsonSerializer.Serialize(reply.Body, Json);
            }
            return Results.Content(json, "application/json", Encoding.UTF8, reply.Status);
        });

    internal static void MapPlayer(WebApplication app, StubState state, string method, string path, Func<Player, HttpContext, Body, Reply> handler) =>
        Map(app, state, method, path, (context, body) =>
        {
            if (state.Authenticate(context) is not { } player)
                return Error(401, "session_invalid", "This overlay session is unknown or was revoked. Pair this PC again.");
            state.Tick(player);
            return handler(player, context, body);
        });

    internal static void MapAdmin(WebApplication app, StubState state, string method, string path, string? permission, Func<Player, Assignment, HttpContext, Body, Reply> handler) =>
        MapPlayer(app, state, method, path, (player, context, body) =>
            state.Assignments.GetValueOrDefault(player.SteamId) is { } access && (permission is null || StubState.PermissionsOf(access.Role).Contains(permission))
                ? handler(player, access, context, body)
                : Error(403, "admin_forbidden", permission is null ? "This account has no admin access." : $"This account lacks the {permission} permission."));

    internal static string Query(HttpContext context, string name) => context.Request.Query[name].ToString().Trim();

    internal static int QueryInt(HttpContext context, string name, int fallback) =>
        int.TryParse(Query(context, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : fallback;
}

internal sealed class Body(Dictionary<string, JsonElement> values)
{
    internal static Body Empty => new([]);

    internal static async Task<Body> ReadAsync(HttpContext context)
    {
        if (!HttpMethods.IsPost(context.Request.Method)) return Empty;
        try
        {
            using var document = await JsonDocument.ParseAsync(context.Request.Body);
            return From(document.RootElement);
        }
        catch (JsonException)
        {
            return Empty;
        }
    }

    internal static string Key(string name) => name.Replace("_", string.Empty).ToLowerInvariant();

    internal bool Has(string name) => values.TryGetValue(Key(name), out var value) && value.ValueKind != JsonValueKind.Null;

    internal string? Text(string name) => values.TryGetValue(Key(name), out var value) ? Scalar(value) : null;

    internal long? Long(string name) => long.TryParse(Text(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : null;

    internal int? Int(string name) => Long(name) is { } number && number is >= int.MinValue and <= int.MaxValue ? (int)number : null;

    internal decimal? Decimal(string name) => decimal.TryParse(Text(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : null;

    internal Body Object(string name) => values.TryGetValue(Key(name), out var value) ? From(value) : Empty;

    internal string[] Texts(string name) => values.TryGetValue(Key(name), out var value) && value.ValueKind == JsonValueKind.Array
        ? value.EnumerateArray().Select(item => Scalar(item) ?? string.Empty).ToArray()
        : [];

    private static Body From(JsonElement element)
    {
        var values = new Dictionary<string, JsonElement>();
        if (element.ValueKind == JsonValueKind.Object)
            foreach (var property in element.EnumerateObject()) values[Key(property.Name)] = property.Value.Clone();
        return new Body(values);
    }

    private static string? Scalar(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.String => value.GetString(),
        JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => value.GetRawText(),
        _ => null
    };
}
