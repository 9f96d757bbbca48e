/*
 * Wraps an HTTP client for a remote admin API. Each public method fixes an endpoint path, builds
 * either query parameters or a dictionary body, and passes them to SendAsync along with the
 * source-generated type info for the expected response. SendAsync resolves the path against the
 * base URI, attaches headers, serializes any body as JSON and sends the request. ReadPayloadAsync
 * then deserializes a success response, while a failure becomes an OverlayApiException that
 * carries the parsed error payload when one can be read. The base URI, key and player token are
 * fixed at construction and shared by every call.
 */
namespace GalriRix.Services;

using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using GalriRix.Models;

public sealed partial class OverlayApiClient : IDisposable
{
    private readonly HttpClient httpClient;
    private readonly Uri baseUri;
    private readonly string? apiKey;
    /// <summary>
    /// Web defaults camel-case property names and read case-insensitively, but they set no
    /// dictionary key policy, so keys such as "member_power_percent_delta" go out exactly as
    /// written.
    /// </summary>
    private static readonly JsonSerializerOptions BodyJsonOptions = new(JsonSerializerDefaults.Web);
    /// <summary>
    /// Sent as a header only when it is not blank.
    /// </summary>
    private string? playerToken;

    /// <summary>
    /// A null timeout falls back to 12 seconds.
    /// </summary>
    public OverlayApiClient(string? baseUrl = null, string? apiKey = null, string? playerToken = null, TimeSpan? timeout = null)
    {
        this.httpClient = OverlaySecureHttp.CreateClient(timeout ?? TimeSpan.FromSeconds(12));
        // The environment variable takes priority over the baseUrl argument. For the key and
        // player token the order is reversed: a non-blank argument wins and the environment
        // variable is only the fallback.
        var environmentUrl = Environment.GetEnvironmentVariable("ECLIPSE_API_BASE_URL");
        // A trailing slash is trimmed. If both the variable and the argument are empty, new
        // Uri("") throws UriFormatException, so construction fails.
        this.baseUri = new Uri(string.IsNullOrWhiteSpace(environmentUrl)
            ? (baseUrl ?? string.Empty).TrimEnd('/')
            : environmentUrl.TrimEnd('/'));
        this.apiKey = string.IsNullOrWhiteSpace(apiKey)
            ? Environment.GetEnvironmentVariable("ECLIPSE_APP_KEY")
            : apiKey;
        this.playerToken = string.IsNullOrWhiteSpace(playerToken)
            ? Environment.GetEnvironmentVariable("ECLIPSE_PLAYER_TOKEN")
            : playerToken;
    }

    public async Task<AdminBootstrapResponse?> GetAdminBootstrapAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/bootstrap", HttpMethod.Get, null, ApiJsonContext.Default.AdminBootstrapResponse, cancellationToken);

    /// <summary>
    /// desc maps to "true" only when set; otherwise a null value is handed to BuildUrl, like the
    /// optional search and role.
    /// </summary>
    public async Task<AdminPlayersResponse?> GetAdminPlayersAsync(string? search = null, string? role = null, string sort = "identity", bool desc = false, int limit = 50, CancellationToken cancellationToken = default)
        => await SendAsync(BuildUrl("/admin/api/v1/players", new Dictionary<string, string?>
        {
            ["search"] = search,
            ["role"] = role,
            ["sort"] = sort,
            ["desc"] = desc ? "true" : null,
            ["limit"] = limit.ToString()
        }), HttpMethod.Get, null, ApiJsonContext.Default.AdminPlayersResponse, cancellationToken);

    public async Task<AdminPlayerDetailsResponse?> GetAdminPlayerDetailsAsync(string identity, int limit = 12, CancellationToken cancellationToken = default)
        => await SendAsync(BuildUrl("/admin/api/v1/player/details", new Dictionary<string, string?>
        {
            ["identity"] = identity,
            ["limit"] = limit.ToString()
        }), HttpMethod.Get, null, ApiJsonContext.Default.AdminPlayerDetailsResponse, cancellationToken);

    /// <summary>
    /// The path comes from the caller and is resolved against the base URI like the fixed
    /// endpoints.
    /// </summary>
    public async Task<AdminActionResponse?> PostAdminActionAsync(string path, Dictionary<string, object?> body, CancellationToken cancellationToken = default)
        => await SendAsync(path, HttpMethod.Post, body, ApiJsonContext.Default.AdminActionResponse, cancellationToken);

    public async Task<AdminGrantResponse?> PostAdminGrantAsync(string path, Dictionary<string, object?> body, CancellationToken cancellationToken = default)
        => await SendAsync(path, HttpMethod.Post, body, ApiJsonContext.Default.AdminGrantResponse, cancellationToken);

    public async Task<AdminAuditResponse?> GetAdminAuditAsync(string? identity = null, string? actorIdentity = null, string? source = null, int limit = 25, CancellationToken cancellationToken = default)
        => await SendAsync(BuildUrl("/admin/api/v1/audit", new Dictionary<string, string?>
        {
            ["identity"] = identity,
            ["actor_identity"] = actorIdentity,
            ["source"] = source,
            ["limit"] = limit.ToString()
        }), HttpMethod.Get, null, ApiJsonContext.Default.AdminAuditResponse, cancellationToken);

    public async Task<AdminAccessMutationResponse?> SetAdminAccessAsync(string identity, string role, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/access/mod", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["identity"] = identity,
            ["role"] = role
        }, ApiJsonContext.Default.AdminAccessMutationResponse, cancellationToken);

    public async Task<AdminSettingsResponse?> GetAdminSettingsAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/settings", HttpMethod.Get, null, ApiJsonContext.Default.AdminSettingsResponse, cancellationToken);

    public async Task<AdminSettingsResponse?> UpdateAdminSettingsAsync(Dictionary<string, object?> values, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/settings/update", HttpMethod.Post, values, ApiJsonContext.Default.AdminSettingsResponse, cancellationToken);

    /// <summary>
    /// The decimal multiplier serializes as a JSON number, not a string.
    /// </summary>
    public async Task<AdminBalancePreviewResponse?> PreviewAdminBalanceAsync(long memberPowerPercentDelta, decimal sourceDamageMultiplier, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/balance/preview", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["member_power_percent_delta"] = memberPowerPercentDelta,
            ["source_damage_multiplier"] = sourceDamageMultiplier
        }, ApiJsonContext.Default.AdminBalancePreviewResponse, cancellationToken);

    public async Task<AdminBalanceApplyResponse?> ApplyAdminBalanceAsync(string previewId, string confirmation, string comment, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/balance/apply", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["preview_id"] = previewId,
            ["confirmation"] = confirmation,
            ["comment"] = comment
        }, ApiJsonContext.Default.AdminBalanceApplyResponse, cancellationToken);

    /// <summary>
    /// Later calls go through the disposed client, so they cannot send.
    /// </summary>
    public void Dispose() => this.httpClient.Dispose();

    private async Task<T?> SendAsync<T>(string path, HttpMethod method, object? body, JsonTypeInfo<T> typeInfo, CancellationToken cancellationToken, bool adminMode = false, string? idempotencyKey = null)
    {
        using var request = new HttpRequestMessage(method, new Uri(this.baseUri, path));
        if (idempotencyKey is not null)
        {
            request.Headers.TryAddWithoutValidation("Idempotency-Key", idempotencyKey);
        }

        // In admin mode the key and player-token headers are skipped and the request is handed to
        // OverlayAdminCredentialStore.Apply instead.
        if (adminMode)
        {
            OverlayAdminCredentialStore.Apply(request);
        }
        else
        {
            // A missing key is still sent, as an empty header value.
            request.Headers.TryAddWithoutValidation("X-Overlay-Key", this.apiKey ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(this.playerToken))
            {
                request.Headers.TryAddWithoutValidation("X-Player-Token", this.playerToken);
            }
        }

        if (body is not null)
        {
            // The runtime type is used so a dictionary's values serialize by their actual types
            // rather than as object.
            var json = JsonSerializer.Serialize(body, body.GetType(), BodyJsonOptions);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        }

        // A timeout or cancellation surfaces from here as an exception, before any status check.
        using var response = await this.httpClient.SendAsync(request, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            try
            {
                // For an error status, ReadPayloadAsync usually throws itself, with the parsed
                // payload, before this throw runs. This line only throws when the body has
                // Content-Length 0, and then the payload is null.
                throw new OverlayApiException((int)response.StatusCode, await ReadPayloadAsync(response, ApiJsonContext.Default.ApiErrorPayload, cancellationToken));
            }
            catch (OverlayApiException exception) when (exception.Payload is { UpdateRequired: true } payload)
            {
                // Only an error payload flagged UpdateRequired reaches OnUpdateRequired; the same
                // exception is rethrown afterward.
                this.OnUpdateRequired(payload);
                throw;
            }
            catch (JsonException)
            {
                // An error body that is not valid JSON still yields an OverlayApiException with
                // the status code but no payload.
                throw new OverlayApiException((int)response.StatusCode, null);
            }
        }

        return await ReadPayloadAsync(response, typeInfo, cancellationToken) ?? default;
    }

    private static async Task<T?> ReadPayloadAsync<T>(HttpResponseMessage response, JsonTypeInfo<T> typeInfo, CancellationToken cancellationToken)
    {
        // Only an explicit zero length short-circuits. An unknown length, as with chunked
        // responses, is still read and parsed.
        if (response.Content.Headers.ContentLength is 0)
        {
            return default;
        }

        await using var stream = await response.Content.ReadAsStreamAsync(cancellationToken);
        // A JSON literal null deserializes to null, so success callers can receive null as well as
        // an empty-body default.
        var payload = await JsonSerializer.DeserializeAsync(stream, typeInfo, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            // The payload is kept only when it was parsed as ApiErrorPayload; any other target
            // type gives null.
            throw new OverlayApiException((int)response.StatusCode, typeInfo.Type == typeof(ApiErrorPayload)
                ? payload as ApiErrorPayload
                : null);
        }

        return payload;
    }
}

/// <summary>
/// Carries the HTTP status and the optional parsed error body for callers to branch on.
/// </summary>
public sealed class OverlayApiException : Exception
{
    public OverlayApiException(int statusCode, ApiErrorPayload? payload)
        : base(BuildMessage(statusCode, payload))
    {
        this.StatusCode = statusCode;
        this.Payload = payload;
    }

    public int StatusCode { get; }

    public ApiErrorPayload? Payload { get; }

    /// <summary>
    /// Empty when there is no payload, so callers can compare codes without null checks.
    /// </summary>
    public string Code => this.Payload?.Code ?? string.Empty;

    public long CooldownMs => this.Payload?.CooldownMs ?? 0;

    /// <summary>
    /// True only for a positive cooldown, so zero, negative or missing values all count as none.
    /// </summary>
    public bool HasCooldown => this.CooldownMs > 0;

    /// <summary>
    /// With a payload the message shows its code and text, e.g. "(rate_limited): Slow down".
    /// Without one it shows only the status, e.g. "HTTP 503".
    /// </summary>
    private static string BuildMessage(int statusCode, ApiErrorPayload? payload)
        => payload is null
            ? $"Eclipse API request failed with HTTP {statusCode}."
            : $"Eclipse API request failed ({payload.Code}): {payload.Message}";
}
