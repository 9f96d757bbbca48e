/*
 * Typed wrappers for the player and admin endpoints. Each wrapper gives SendAsync a path, an HTTP
 * method, an optional JSON body and a source-generated serializer type, and returns what it
 * yields. Bodies are dictionaries with snake_case keys, and lookups by id get escaped query
 * strings from BuildUrl. OnUpdateRequired turns an error payload with version fields into an
 * UpdatePolicyResponse and raises UpdateRequired for subscribers.
 */
namespace GalriRix.Services;

using GalriRix.Models;

public sealed partial class OverlayApiClient
{
    public event EventHandler<UpdatePolicyResponse>? UpdateRequired;

    /// <summary>
    /// Stores the token in a field shared with the rest of the class; passing null clears it.
    /// </summary>
    public void SetToken(string? token) => this.playerToken = token;

    /// <summary>
    /// A GET with no body; App calls this on a short-lived client before any token is set.
    /// </summary>
    public async Task<UpdatePolicyResponse?> GetUpdatePolicyAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/update-policy", HttpMethod.Get, null, ApiJsonContext.Default.UpdatePolicyResponse, cancellationToken);

    /// <summary>
    /// The pairing code is sent as {"code": code}.
    /// </summary>
    public async Task<PairResponse?> PairAsync(string code, CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/pair", HttpMethod.Post, new Dictionary<string, object?> { ["code"] = code }, ApiJsonContext.Default.PairResponse, cancellationToken);

    public async Task<BootstrapResponse?> GetBootstrapAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/bootstrap", HttpMethod.Get, null, ApiJsonContext.Default.BootstrapResponse, cancellationToken);

    /// <summary>
    /// The payload object is nested under "payload" next to the action type.
    /// </summary>
    public async Task<ActionEnvelope?> QueueActionAsync(string type, object? payload = null, CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/actions", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["type"] = type,
            ["payload"] = payload
        }, ApiJsonContext.Default.ActionEnvelope, cancellationToken);

    /// <summary>
    /// The id goes in the query string, escaped: "a b" becomes "/api/v1/action?id=a%20b".
    /// </summary>
    public async Task<ActionEnvelope?> GetActionAsync(string id, CancellationToken cancellationToken = default)
        => await SendAsync(BuildUrl("/api/v1/action", new Dictionary<string, string?> { ["id"] = id }), HttpMethod.Get, null, ApiJsonContext.Default.ActionEnvelope, cancellationToken);

    public async Task<GrowPurchaseResponse?> PurchaseGrowAsync(string type, string purchaseId, CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/grow-shop/purchase", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["type"] = type,
            ["purchase_id"] = purchaseId
        }, ApiJsonContext.Default.GrowPurchaseResponse, cancellationToken);

    /// <summary>
    /// A quest is identified by both its period key and its id.
    /// </summary>
    public async Task<ClaimQuestResponse?> ClaimQuestAsync(QuestEntry quest, CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/quests/claim", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["period_key"] = quest.PeriodKey,
            ["quest_id"] = quest.Id
        }, ApiJsonContext.Default.ClaimQuestResponse, cancellationToken);

    /// <summary>
    /// Posts an empty JSON object; the reply is read as a plain dictionary and then discarded, so
    /// callers learn only success or failure.
    /// </summary>
    public async Task RevokeAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/session/revoke", HttpMethod.Post, new Dictionary<string, object?>(), ApiJsonContext.Default.DictionaryStringObject, cancellationToken);

    public async Task<VoiceSessionResponse?> GetVoiceSessionAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/voice/session", HttpMethod.Get, null, ApiJsonContext.Default.VoiceSessionResponse, cancellationToken);

    public async Task<VoiceProximityResponse?> GetVoiceProximityAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/voice/proximity", HttpMethod.Get, null, ApiJsonContext.Default.VoiceProximityResponse, cancellationToken);

    public async Task<MarketplaceListingsResponse?> GetMarketplaceListingsAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/marketplace/listings", HttpMethod.Get, null, ApiJsonContext.Default.MarketplaceListingsResponse, cancellationToken);

    public async Task<MarketplaceMineResponse?> GetMarketplaceMineAsync(CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/marketplace/mine", HttpMethod.Get, null, ApiJsonContext.Default.MarketplaceMineResponse, cancellationToken);

    public async Task<MarketplaceListingActionResponse?> CreateMarketplaceListingAsync(int slot, int price, CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/marketplace/listings/create", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["slot"] = slot,
            ["price"] = price
        }, ApiJsonContext.Default.MarketplaceListingActionResponse, cancellationToken);

    public async Task<MarketplacePurchaseResponse?> PurchaseMarketplaceListingAsync(string listingId, int destinationSlot, CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/marketplace/purchase", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["listing_id"] = listingId,
            ["destination_slot"] = destinationSlot
        }, ApiJsonContext.Default.MarketplacePurchaseResponse, cancellationToken);

    /// <summary>
    /// The same path as the purchase POST, but as a GET with an id, which reads that purchase's
    /// status.
    /// </summary>
    public async Task<MarketplacePurchaseStatusResponse?> GetMarketplacePurchaseAsync(string id, CancellationToken cancellationToken = default)
        => await SendAsync(BuildUrl("/api/v1/marketplace/purchase", new Dictionary<string, string?> { ["id"] = id }), HttpMethod.Get, null, ApiJsonContext.Default.MarketplacePurchaseStatusResponse, cancellationToken);

    public async Task<MarketplaceListingActionResponse?> CancelMarketplaceListingAsync(string listingId, CancellationToken cancellationToken = default)
        => await SendAsync("/api/v1/marketplace/listings/cancel", HttpMethod.Post, new Dictionary<string, object?> { ["listing_id"] = listingId }, ApiJsonContext.Default.MarketplaceListingActionResponse, cancellationToken);

    /// <summary>
    /// Delegates with a named cancellation token, leaving any other optional arguments of the
    /// details call at their defaults.
    /// </summary>
    public Task<AdminPlayerDetailsResponse?> GetAdminPlayerAsync(string steamId, CancellationToken cancellationToken = default)
        => this.GetAdminPlayerDetailsAsync(steamId, cancellationToken: cancellationToken);

    /// <summary>
    /// The player id is sent under "identity", and all three amounts are sent even when zero.
    /// </summary>
    public Task<AdminGrantResponse?> GrantAdminBalancesAsync(string steamId, int grows, int primeGrows, int coins, string reason, CancellationToken cancellationToken = default)
        => this.PostAdminGrantAsync("/admin/api/v1/grants", new Dictionary<string, object?>
        {
            ["identity"] = steamId,
            ["grows"] = grows,
            ["prime_grows"] = primeGrows,
            ["coins"] = coins,
            ["reason"] = reason
        }, cancellationToken);

    public Task<AdminActionResponse?> QueueAdminActionAsync(string steamId, string type, string reason, CancellationToken cancellationToken = default)
        => this.PostAdminActionAsync("/admin/api/v1/actions", new Dictionary<string, object?>
        {
            ["identity"] = steamId,
            ["type"] = type,
            ["reason"] = reason
        }, cancellationToken);

    /// <summary>
    /// Flattens the nine limits and the reason into one dictionary and passes it to the dictionary
    /// overload of the same name, so every limit is sent on each update.
    /// </summary>
    public Task<AdminSettingsResponse?> UpdateAdminSettingsAsync(int maxGrowsPerGrant, int maxPrimeGrowsPerGrant, int maxCoinsPerGrant, int maxGrowsExactBalance, int maxPrimeGrowsExactBalance, int maxCoinsExactBalance, int minimumAuditReasonLength, int directorySearchResultLimit, int auditDisplayLimit, string reason, CancellationToken cancellationToken = default)
        => this.UpdateAdminSettingsAsync(new Dictionary<string, object?>
        {
            ["max_grows_per_grant"] = maxGrowsPerGrant,
            ["max_prime_grows_per_grant"] = maxPrimeGrowsPerGrant,
            ["max_coins_per_grant"] = maxCoinsPerGrant,
            ["max_grows_exact_balance"] = maxGrowsExactBalance,
            ["max_prime_grows_exact_balance"] = maxPrimeGrowsExactBalance,
            ["max_coins_exact_balance"] = maxCoinsExactBalance,
            ["minimum_audit_reason_length"] = minimumAuditReasonLength,
            ["directory_search_result_limit"] = directorySearchResultLimit,
            ["audit_display_limit"] = auditDisplayLimit,
            ["reason"] = reason
        }, cancellationToken);

    public async Task<AdminAccessMutationResponse?> SetAdminAccessAsync(string steamId, string role, string displayName, string reason, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/access/mod", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["identity"] = steamId,
            ["role"] = role,
            ["display_name"] = displayName,
            ["reason"] = reason
        }, ApiJsonContext.Default.AdminAccessMutationResponse, cancellationToken);

    public async Task<AdminAccessMutationResponse?> RemoveAdminAccessAsync(string steamId, string reason, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/access/remove", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["identity"] = steamId,
            ["reason"] = reason
        }, ApiJsonContext.Default.AdminAccessMutationResponse, cancellationToken);

    /// <summary>
    /// The idempotency key is not part of the body; it goes to SendAsync's idempotencyKey
    /// parameter.
    /// </summary>
    public async Task<AdminBalancePreviewResponse?> PreviewAdminBalanceAsync(string steamId, string operation, string currency, int amount, string reason, string idempotencyKey, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/player/balance/preview", HttpMethod.Post, new Dictionary<string, object?>
        {
            ["identity"] = steamId,
            ["operation"] = operation,
            ["currency"] = currency,
            ["amount"] = amount,
            ["reason"] = reason
        }, ApiJsonContext.Default.AdminBalancePreviewResponse, cancellationToken, idempotencyKey: idempotencyKey);

    /// <summary>
    /// Only the token returned by a preview is posted, together with its own idempotency key.
    /// </summary>
    public async Task<AdminBalanceApplyResponse?> ApplyAdminBalanceAsync(string token, string idempotencyKey, CancellationToken cancellationToken = default)
        => await SendAsync("/admin/api/v1/player/balance/apply", HttpMethod.Post, new Dictionary<string, object?> { ["token"] = token }, ApiJsonContext.Default.AdminBalanceApplyResponse, cancellationToken, idempotencyKey: idempotencyKey);

    /// <summary>
    /// Null values are dropped, and keys and values are escaped and joined with "&amp;". The "?" is
    /// added only when something remains: {"id": null} leaves the path unchanged, while {"id": "x"}
    /// gives "path?id=x".
    /// </summary>
    private static string BuildUrl(string path, Dictionary<string, string?> query)
        => string.Join("&", query.Where(pair => pair.Value is not null).Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value!))) is { Length: > 0 } queryString
            ? path + "?" + queryString
            : path;

    /// <summary>
    /// Copies eight fields from the error payload into a new policy object. Without subscribers,
    /// nothing is raised.
    /// </summary>
    private void OnUpdateRequired(ApiErrorPayload payload)
        => this.UpdateRequired?.Invoke(this, new UpdatePolicyResponse
        {
            Ok = payload.Ok,
            LatestVersion = payload.LatestVersion,
            CurrentVersion = payload.CurrentVersion,
            MinimumVersion = payload.MinimumVersion,
            UpdateAvailable = payload.UpdateAvailable,
            UpdateRequired = payload.UpdateRequired,
            FeedUrl = payload.FeedUrl,
            InstallerUrl = payload.InstallerUrl
        });
}
