namespace GalriRix.Models;

using System.Text.Json;
using System.Text.Json.Serialization;
using GalriRix.Services;

public sealed record AdminBootstrapResponse(
    bool Ok,
    AdminAccessView Access,
    AdminOverviewView Overview);

public sealed record AdminPlayersResponse(
    bool Ok,
    IReadOnlyList<AdminPlayerView> Players,
    string? Cursor,
    int Limit);

public sealed record AdminPlayerDetailsResponse(
    bool Ok,
    AdminPlayerView? Player,
    PlayerBalanceLedgerResponse Diagnostics);

public sealed record AdminActionResponse(
    bool Ok,
    string Action,
    IReadOnlyList<string> Identities,
    PlayerBalanceView? Balance = null);

public sealed record AdminGrantResponse(
    bool Ok,
    string Currency,
    long Delta,
    long SourceKey,
    IReadOnlyList<(string Identity, long NewBalance)> Balances);

public sealed record AdminAuditResponse(
    bool Ok,
    IReadOnlyList<AdminAuditView> Events);

public sealed record AdminAccessView(
    string Mode,
    bool IsAdmin,
    string DisplayName);

public sealed record AdminAccessMutationResponse(
    bool Ok,
    string Identity,
    string Role,
    string DisplayName);

public sealed record AdminSettingsResponse(
    bool Ok,
    IReadOnlyList<AdminSettingView> Settings);

public sealed record AdminBalancePreviewResponse(
    bool Ok,
    string PreviewId,
    long TokensFromWallet,
    long RefundableTokensFromActive,
    long RefundableTokensFromQueued,
    long RefundableTokensKept,
    IReadOnlyList<AdminBalancePatternView> ImpactedPatterns);

public sealed record AdminBalanceApplyResponse(
    bool Ok,
    long TokensAdded,
    long PlayerCount);

[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(PairResponse))]
[JsonSerializable(typeof(UpdatePolicyResponse))]
[JsonSerializable(typeof(BootstrapResponse))]
[JsonSerializable(typeof(ClaimQuestResponse))]
[JsonSerializable(typeof(GrowPurchaseResponse))]
[JsonSerializable(typeof(VoiceSessionResponse))]
[JsonSerializable(typeof(VoiceProximityResponse))]
[JsonSerializable(typeof(ActionEnvelope))]
[JsonSerializable(typeof(MarketplaceListingsResponse))]
[JsonSerializable(typeof(MarketplaceMineResponse))]
[JsonSerializable(typeof(MarketplaceListingActionResponse))]
[JsonSerializable(typeof(MarketplacePurchaseResponse))]
[JsonSerializable(typeof(MarketplacePurchaseStatusResponse))]
[JsonSerializable(typeof(AdminBootstrapResponse))]
[JsonSerializable(typeof(AdminPlayersResponse))]
[JsonSerializable(typeof(AdminPlayerDetailsResponse))]
[JsonSerializable(typeof(AdminActionResponse))]
[JsonSerializable(typeof(AdminGrantResponse))]
[JsonSerializable(typeof(AdminAuditResponse))]
[JsonSerializable(typeof(AdminAccessResponse))]
[JsonSerializable(typeof(AdminAccessMutationResponse))]
[JsonSerializable(typeof(AdminSettingsResponse))]
[JsonSerializable(typeof(AdminBalancePreviewResponse))]
[JsonSerializable(typeof(AdminBalanceApplyResponse))]
[JsonSerializable(typeof(ApiErrorPayload))]
[JsonSerializable(typeof(Dictionary<string, object>))]
internal partial class ApiJsonContext : JsonSerializerContext;
